using UnityEngine;
using System.IO;

public static class Utilities {

	// removes white space at both ends of the string
	public static void Prune(ref string s) {
		s = s.Trim();
	}

	// the name of the last directory in the path
	public static string GetDirectoryName(string path) {
		return Path.GetFileName(path.TrimEnd('/', '\\'));
	}
}
