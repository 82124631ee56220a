/*
 * Spawns and removes the objects of spawner components found under two lists of parent objects, a
 * regular list and a special-case list. The setup methods call SpawnObject on each spawner found.
 * The destroy methods destroy the GameObject that holds each spawner.
 */
using System.Collections.Generic;
using UnityEngine;


public class EditorController : MonoBehaviour {
	
	public List<GameObject> editorParrentObjects = new List<GameObject>();
	public List<GameObject> editorSpecialCaseObjects = new List<GameObject>();

	public void SetupEditorObjects(){
		SetupEditorObjects (false);
	}

	/// <summary>
	/// GetComponentsInChildren without includeInactive skips inactive objects, so passing true
	/// first activates each parent so that spawners under a disabled parent are reached.
	/// </summary>
	public void SetupEditorObjects(bool activateChildrenIfNotActive){
		Debug.Log ("setup editor objects");
		for (int i = 0; i < editorParrentObjects.Count; i++) {
			if (activateChildrenIfNotActive) {
				editorParrentObjects [i].SetActive (true);
			}
			SpawnerObject[] spawnedObjects = editorParrentObjects [i].GetComponentsInChildren<SpawnerObject> ();
			foreach (SpawnerObject spawner in spawnedObjects) {
				spawner.SpawnObject ();
			}
		}
	}

	public void DestroyEditorObjects(){
		for (int i = 0; i < editorParrentObjects.Count; i++) {
			SpawnerObject[] spawnedObjects = editorParrentObjects[i].GetComponentsInChildren<SpawnerObject>();
			foreach (SpawnerObject spawner in spawnedObjects) {
				// Removes the GameObject holding the spawner itself; Unity carries out Destroy at
				// the end of the current frame.
				Destroy(spawner.gameObject);
			}
		}
	}

	/// <summary>
	/// Unlike SetupEditorObjects(true), this never activates parents, so spawners under inactive
	/// objects are not found.
	/// </summary>
	public void SetupEditorSpecialObjects(){
		Debug.Log ("setup special editor objects");
		for (int i = 0; i < editorSpecialCaseObjects.Count; i++) {
			SpawnerObject[] spawnedObjects = editorSpecialCaseObjects [i].GetComponentsInChildren<SpawnerObject> ();
			foreach (SpawnerObject spawner in spawnedObjects) {
				spawner.SpawnObject ();
			}
		}
	}

	public void DestroyEditorSpecialObjects(){
		Debug.Log ("destroy editor objects");
		for (int i = 0; i < editorSpecialCaseObjects.Count; i++) {
			SpawnerObject[] spawnedObjects = editorSpecialCaseObjects [i].GetComponentsInChildren<SpawnerObject> ();
			foreach (SpawnerObject spawner in spawnedObjects) {
				Destroy (spawner.gameObject);
			}
		}
	}
}
