/*
 * Base for components that persist data as JSON with JsonFx. Subclasses implement Save and Load
 * and use the generic helpers to turn objects, arrays and lists into JSON text and back.
 * SaveConfigFile then writes that text to a file named by configFileName, inside a configFilesJson
 * folder beside the application. Single-object reads first pass through CompatibilityChecker,
 * which rewrites older identifiers in the text.
 */
using UnityEngine;
using JsonFx.Json;
using System.Collections.Generic;
using System.IO;
using System;

public abstract class Serializer : MonoBehaviour {

	//SETUP IN INSPECTOR
	public string configFileName;
	
	public abstract void Save();
	public abstract void Load();

	#region Serialize & Deserialize
	/// <summary>
	/// The array and list readers parse their input unchanged.
	/// </summary>
	protected T DeSerializeObject<T>(string input) where T : new() {
		input = CompatibilityChecker(input);
		return JsonReader.Deserialize<T>(input);
	}

	protected T[] DeSerializeObjectArray<T>(string input) where T : new () {
		return JsonReader.Deserialize<T[]>(input);
	}

	protected List<T> DeSerializeObjectList<T>(string input) where T : new () {
		List<T> output = new List<T>();
		T[] pull = DeSerializeObjectArray<T>(input);
		for (int i = 0; i < pull.Length; i++) {
			output.Add(pull[i]);
		}
		return output;
	}
	
	protected string SerializeObject<T>(T input) where T : new() {
		return JsonWriter.Serialize(input);
	}

	protected string SerializeObjectList<T>(List<T> input) where T : new() {
		return SerializeObjectArray<T>(input.ToArray());
	}
	
	protected string SerializeObjectArray<T>(T[] input) where T : new() {
		return JsonWriter.Serialize(input);
	}
	#endregion

	protected void SaveConfigFile(string file) {
		// A missing file name or empty data only logs a warning, and nothing is written.
		if(configFileName == string.Empty || configFileName == null || file == null || file == string.Empty) {
			Debug.LogWarning(string.Format("ERROR: Forgot to set configFileName OR no data to save\nconfigFileName is: {0}\nfile length is: {1}",configFileName, file == null ? 0 : file.Length));
			return;
		}

		if(!Directory.Exists(folderPath)) {
			Directory.CreateDirectory(folderPath);
		}

		File.WriteAllText(filePath, file);
	}

	#region Paths
	protected string folderPath {
		get {
			return string.Format("{0}configFilesJson/", AppDomain.CurrentDomain.BaseDirectory);
		}
	}

	protected string filePath {
		get {
			return string.Format("{0}{1}", folderPath, configFileName);
		}
	}
	#endregion

	#region Backwards Compatibility
	/// <summary>
	/// Plain substring replacements on the raw JSON, run before parsing so old names land on
	/// current ones. Several old names can map to one new name: both redCottonTree and
	/// greenCottonTree become greenSphereTree. The timesSpelled rename needs a backslash right
	/// after the key, so text that already reads timesSpelledCorrectly does not match and is not
	/// renamed twice.
	/// </summary>
	string CompatibilityChecker(string input) {
		//29/11/2013
		input = input.Replace("redCottonTree", "greenSphereTree");
		input = input.Replace("yellowCottonTree", "yellowSphereTree");
		input = input.Replace("blueCottonTree", "blueSphereTree");
		input = input.Replace("greenCottonTree", "greenSphereTree");
		input = input.Replace("redPineTree", "pinkPineTree");
		input = input.Replace("redOakTree", "pinkOakTree");
		input = input.Replace("yellowPineTree", "greenPineTree");
		input = input.Replace("yellowOakTree", "greenOakTree");

		//03/12/2013
		input = input.Replace(@"timesSpelled\", @"timesSpelledCorrectly\");

		return input;
	}
	#endregion
}
