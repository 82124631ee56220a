/*
 * Holds the structure prefab, converts lists of Decor into backend records, and defines
 * StructureBackendObject. StructureBackendObject adds a structure state to the position,
 * identifier and timestamp it passes on to ControllerBackendObject.
 */
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;

public class StructureController : ObjectController 
{

	#region Variables
	
	// PUBLIC VARIABLES
	public GameObject structurePrefab;
	
	#endregion

	#region ObjectController Methods

	/// <summary>
	/// Builds one DecorBackendObject per element, in input order. An empty list gives an empty
	/// result.
	/// </summary>
	public List<DecorBackendObject> ConstructDecorControllerBackend<S>(List<S> input) 
	{
		List<DecorBackendObject> objects = new List<DecorBackendObject>();
		
		for(int i = 0; i < input.Count; i++)
		{
			// Each element must be a Decor. Otherwise the as-cast yields null and the constructor
			// fails when it reads decor.state.
			DecorBackendObject cbo = new DecorBackendObject(input[i] as Decor);
			objects.Add(cbo);
		}
		
		return objects;
	}

	#endregion
}

#region Structure Backend Object

/// <summary>
/// Structure backend object. Should be inherited by any object that's sole decendence
/// is the structure controller.
/// </summary>
[System.Serializable]
public class StructureBackendObject : ControllerBackendObject 
{
	#region Backend Object Variables
	
	/// <summary>
	/// Saved state of the structure, restored through SetInitialState when decor is rebuilt.
	/// </summary>
	public Structure.StructureState structureState;
	
	#endregion
	
	#region Constructors
	
	public StructureBackendObject() : base() {}

	public StructureBackendObject(StructureBackendObject sbo) : base(sbo)
	{
		this.structureState = sbo.structureState;
	}
	
	/// <summary>
	/// Splits the position into x and y and delegates to the float overload.
	/// </summary>
	public StructureBackendObject(Structure.StructureState structureState, Vector2 position, int identifier, System.DateTime purchaseTimeStamp) 
    	: this(structureState, position.x, position.y, identifier, purchaseTimeStamp) {}
	
	public StructureBackendObject(Structure.StructureState structureState, float xPosition, float yPosition, int identifier, System.DateTime purchaseTimeStamp) 
    	: base(xPosition, yPosition, identifier, purchaseTimeStamp) {
		this.structureState = structureState;
	}
	
	
	#endregion
}


#endregion
