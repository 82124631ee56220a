using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ObjectController : MonoBehaviour 
{
	// what type of state this controller is
	public StateController.StateControllerType controllerType;

	// this count is to identify a single iteration of an object
	protected int objectCounter;

	// where to place created objects
	public GameObject parentObject;

	// resets the controller action
	public virtual void ResetController()
	{

	}

	public void SetupBase()
	{
		// Restarts name suffixes and identifiers from 0.
		objectCounter = 0;

		// required to all to work
		if(parentObject == null)
		{
			// Only a warning here, but AssignParentObject dereferences parentObject for every
			// instantiated object.
			Debug.LogWarning("if you do not set up parentObject, you're gonna have a bad time!");
		}
	}

	// called after instantiation or whenever needed. Handles setting a unique name to the gameObject as well as other critical operations
	protected void ManageInstantiatedObject(GameObject go)
	{
		// give the gameobject a unique name
		go.name = GetGameObjectName(go);

		// assign the parent object to the gameObject
		AssignParentObject(go);

		// The name must be set first. GetGameObjectName increments the counter, so the identifier
		// is one more than the name suffix: for example, "SkyLetter_0" gets identifier 1.
		if( go.GetComponent<SceneObject>() != null )
		{
			go.GetComponent<SceneObject>().identifier = objectCounter;
		}
	}

	// gives the gameobject a unique name by appending the objectCounter to the <gameObject>(Clone) name
	protected string GetGameObjectName(GameObject go)
	{
		// Relies on the "(Clone)" suffix Instantiate adds, and 7 is its length. For example,
		// "SkyLetter(Clone)" with a counter of 3 becomes "SkyLetter_3". Without the suffix,
		// IndexOf gives -1 and Remove throws.
		int cloneIndex = go.name.IndexOf("(Clone)");
		string nameLocal = go.name.Remove(cloneIndex,7);
		
		// set the name
		string uniqueGameObjectName = string.Format("{0}_{1}",nameLocal,objectCounter);
		
		// increment the object counter
		objectCounter++;
		
		// return the unique identifier
		return (uniqueGameObjectName);
	}

	// Assigns the parent object.
	protected void AssignParentObject(GameObject go)
	{
		// Assigning transform.parent keeps the world position.
		go.transform.parent = parentObject.transform;
	}

	// Cleans up a target object, destroys it and then cleans up after it.
	protected IEnumerator RemoveGameObjectRoutine(GameObject go)
	{
		CleanupObjectBeforeDestroy(go);

		// After-destroy cleanup runs only once the object is actually gone.
		yield return StartCoroutine(DestroyGameObjectRoutine(go));

		CleanupObjectAfterDestroy();

		yield return null;
	}

	protected virtual void CleanupObjectBeforeDestroy(GameObject go)
	{
		Debug.LogWarning("Call in base class - Implemented method in child");
	}

	protected virtual void CleanupObjectAfterDestroy()
	{
		Debug.LogWarning("Call in base class - Implemented method in child");
	}

	protected IEnumerator RemoveGameObjectRoutineWithCallback( GameObject go, Action callback )
	{
		yield return StartCoroutine(DestroyGameObjectRoutine(go));

		if(callback != null) {
			callback();
		}
	}
	
	protected IEnumerator RemoveGameObjectRoutineWithCallback<T, S>( S go, Action<T> callback, T callbackObject ) where S : MonoBehaviour
	{
		yield return StartCoroutine(DestroyGameObjectRoutine(go.gameObject));
		
		if(callback != null) {
			callback(callbackObject);
		}
	}

	protected IEnumerator RemoveListGameObjectRoutineWithCallback<S>( List<S> gos, Action callback ) where S : MonoBehaviour
	{
		for(int i = 0; i < gos.Count; i++)
		{
			// Destroys one at a time, each taking at least a frame.
			yield return StartCoroutine(DestroyGameObjectRoutine(gos[i].gameObject));
		}
		
		if(callback != null) {
			callback();
		}
	}

	protected IEnumerator RemoveListGameObjectRoutineWithCallback<T, S>( List<S> gos, Action<T> callback, T callbackObject ) where S : MonoBehaviour
	{
		for(int i = 0; i < gos.Count; i++)
		{
			yield return StartCoroutine(DestroyGameObjectRoutine(gos[i].gameObject));
		}
		
		if(callback != null) {
			callback(callbackObject);
		}
	}

	protected IEnumerator DestroyGameObjectRoutine( GameObject gameObject )
	{
		// Destroy is deferred to the end of the frame. Unity's overloaded null check turns true
		// once it happens, which ends the wait.
		Destroy(gameObject);
		while( gameObject != null ) {
			yield return null;	// wait till it is destroyed
		}

		yield return null;
	}

	// sets up our items
	public List<GameObject> SetupListOfBackendObjects<T>(List<T> backendObjects) where T : ControllerBackendObject
	{
		List<GameObject> returnObjects = new List<GameObject>();
		// A null or empty input yields an empty list.
		if(backendObjects != null && backendObjects.Count >= 1)
		{
			for(int i = 0; i < backendObjects.Count; i++)
			{
				GameObject go = this.SetupBackendObject<T>(backendObjects[i]);
				// Null results are skipped, so the returned list can be shorter than the input.
				// The base implementation always returns null.
				if(go != null)
				{
					returnObjects.Add(go);
				}
			}
		}
		return returnObjects;
	}

	// implemented on child overload
	protected virtual GameObject SetupBackendObject<T>(T backendObject)
	{
		Debug.LogWarning("Call in base class - Implemented method in child");

		return null;
	}

	// save our state to json
	protected virtual IEnumerator SaveControllerState()
	{
		yield return null;
	}
}
