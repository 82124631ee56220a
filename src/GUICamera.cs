/*
 * Finds the scene's GUICamera on first access, or instantiates the Objects/GUICamera resource
 * prefab when there is none. It keeps the result in a static field so later reads reuse it.
 */
using UnityEngine;

public class GUICamera : MonoBehaviour
{
	
	private static GUICamera _instance;
	public static GUICamera instance 
	{
		get{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(GUICamera)) as GUICamera;
				
				if(_instance == null)
				{					
					// Only runs when no GUICamera exists in the scene. The new clone's component
					// becomes the instance, and Init is called once on it.
					GameObject clone = Instantiate(Resources.Load("Objects/GUICamera", 
						typeof(GameObject))) as GameObject;
					
					_instance = clone.GetComponent<GUICamera>();
					_instance.Init();
				}
			}
			return _instance;
		}
	}
	
	protected void Init()
	{
		
	}
	
}
