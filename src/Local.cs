/*
 * Keeps one static key-to-string table, shared by every caller, filled from text assets holding
 * one "key: value" entry per line. LoadStrings replaces the table, while LoadStringsAdditive adds
 * to it. Lookups go through the STR instance, whose indexer returns the stored value or records a
 * placeholder.
 */
using UnityEngine;
using System.Collections.Generic;

public class Local
{
	//	DATA
	static Dictionary<string, string> localizedStrings;
	
	public static Local STR
	{
		get
		{
			if(instance == null)
			{
				instance = new Local();
			}
			// Touching the controller builds its singleton on first use, which picks a language
			// and loads the string files into this table before any lookup.
			LocalizationController.get.Touch();
			return instance;
		}
	}
	static Local instance;
	
	/// <summary>
	/// Clears all strings
	/// </summary>
	static public void ClearStrings()
	{
		localizedStrings = new Dictionary<string, string>();
	}
	
	/// <summary>
	/// Replaces all strings currently in the local table with the strings in this new table
	/// </summary>
	static public void LoadStrings(TextAsset stringTable, string language)
	{
		DoLoadStrings(stringTable, language, true);
	}
	
	/// <summary>
	/// Adds strings in this table to the current local table
	/// </summary>
	static public void LoadStringsAdditive(TextAsset stringTable, string language)
	{
		DoLoadStrings(stringTable, language, false);
	}
	
	static void DoLoadStrings(TextAsset stringTable, string language, bool clearOldTable)
	{
		if(clearOldTable || localizedStrings == null)
		{
			localizedStrings = new Dictionary<string, string>();
		}
		
		string[] lines = stringTable.text.Split(new string[]{"\r\n", "\n", "\r"}, System.StringSplitOptions.None);
		for(int i = 0; i < lines.Length; i++)
		{
			var line = lines[i];
			// remove any comments
			int commentIndex = line.IndexOf("//");
			// Everything from the first // onward is cut, so a value cannot contain //.
			if(commentIndex != -1)
			{
				line = line.Remove(commentIndex, line.Length - commentIndex);
			}
			Utilities.Prune(ref line);
			if(line.Length == 0)
			{
				continue;
			}
			
			// Assign value by Splitting the string into two parts, using ':' as the delimiter
			string[] substrings = line.Split(new char[]{':'}, 2);
			// The split is at the first ':' only, so "a: b:c" yields key "a" and value "b:c".
			if(substrings.Length > 1)
			{
				Utilities.Prune(ref substrings[0]);
				Utilities.Prune(ref substrings[1]);
				
				if(!localizedStrings.ContainsKey(substrings[0]))
				{
					// Escaped \n and \t written in the file become real newline and tab
					// characters.
					localizedStrings.Add(substrings[0], substrings[1].Replace("\\n", "\n").Replace("\\t", "\t"));
				}
				else
				{
					// A repeated key keeps its first value; the later line is only logged.
					Debug.LogWarning(string.Format("{0} - Duplicate key {1} on line {2} in {3}. A key must be unique", language, substrings[0], i + 1, stringTable.name));
				}
			}
			else
			{
				Debug.LogWarning(string.Format("{0} - No ':' found in {1} on line {2} in {3}", language, stringTable.name, i + 1, stringTable.name));
				continue;
			}
		}
	}
	
	public string this[string index]
	{
		get
		{
			if(localizedStrings == null)
			{
				Debug.LogError(string.Format("LocalizedString not loaded. The LocalizationController should have set the language by now."));
			}
			if(!localizedStrings.ContainsKey(index))
			{
				Debug.LogWarning(string.Format("\"{0}\" not found in STR table, perhaps it isn't added to the Strings.txt file or the file isn't added to the strings file array", index));
				// The placeholder is stored, so each missing key warns only on its first request
				// and later calls return "_MISSING (key)_".
				localizedStrings.Add(index, string.Format("_MISSING ({0})_", index));
			}
			
			return localizedStrings[index];
		}
	}
	public bool ContainsKey(string key)
	{
		return localizedStrings.ContainsKey(key);
	}
}
