using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class Database : Serializer {

	public override void Save() {
	}

	public override void Load() {
	}

	// converts the entries to backend objects and writes them to the config file
	protected void Save<T, TBackend>(List<T> list, ref List<TBackend> backendList) where TBackend : new() {
		ConvertToBackendObject(list);
		SaveConfigFile(SerializeObjectList(backendList));
	}

	// reads the config file back into the entries
	protected void Load<TBackend>() where TBackend : new() {
		if (!File.Exists(filePath)) {
			Debug.LogWarning("No config file at " + filePath);
			return;
		}
		ConvertToDatabaseObject(DeSerializeObjectList<TBackend>(File.ReadAllText(filePath)));
	}

	public virtual void ConvertToDatabaseObject<T>(List<T> input) {
	}

	public virtual void ConvertToBackendObject<T>(List<T> input) {
	}

	protected List<T> GetAvailable<T>(List<T> list) where T : DatabaseObject {
		return list.FindAll(d => d.unlocked);
	}

	public void SetDatabaseObjectState(DatabaseObject databaseObject, bool unlocked) {
		databaseObject.unlocked = unlocked;
	}
}
