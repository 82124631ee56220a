// Stand-in for the ad service (UnityEngine.Advertisements): there is no ad network here; an
// ad is "shown" for a moment of game time and ends.
using UnityEngine;

namespace UnityEngine.Advertisements {
	public static class Advertisement {
		public enum DebugLevel { NONE, ERROR, WARNING, INFO, DEBUG }

		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }
		public static bool allowPrecache;
		public static DebugLevel debugLevel;
		static float shownUntil = -1f;

		public static void Initialize(string appId, bool testMode) {
			isInitialized = true;
			Debug.Log("Advertisement: initialized " + appId + (testMode ? " in test mode" : ""));
		}

		public static bool isReady() { return isInitialized && !isShowing; }

		public static void Show() {
			shownUntil = Time.time + 1f;
			Debug.Log("Advertisement: showing an ad");
		}

		public static bool isShowing { get { return Time.time < shownUntil; } }
	}
}
