// Stand-in for the Prime31 Facebook plug-in (sign-in and posting): there is no Facebook here.
// It keeps the session state, opens a session on the frame after a login, and logs what is
// posted.
using System;
using System.Collections;
using UnityEngine;

namespace Prime31 {
	public class P31Error {
		public int code;
		public string message;
	}

	public static class FacebookCombo {
		internal static bool sessionOpen;

		public static void init() { Debug.Log("Facebook: init"); }
		public static bool isSessionValid() { return sessionOpen; }
		public static void loginWithPublishPermissions(string[] permissions) {
			Debug.Log("Facebook: login with " + string.Join(", ", permissions));
			var manager = new GameObject("FacebookManager").AddComponent<FacebookManager>();
			manager.StartCoroutine(manager.OpenSession());
		}
	}

	public class FacebookManager : MonoBehaviour {
		public static event Action sessionOpenedEvent;
		public static event Action<P31Error> loginFailedEvent;

		internal IEnumerator OpenSession() {
			yield return null;
			FacebookCombo.sessionOpen = true;
			if (sessionOpenedEvent != null) sessionOpenedEvent();
			Destroy(gameObject);
		}
	}

	public class Facebook {
		public static readonly Facebook instance = new Facebook();

		public void checkSessionValidityOnServer(Action<bool> completionHandler) {
			completionHandler(FacebookCombo.sessionOpen);
		}

		// The handler gets an error (null when posted) and the result.
		public void postImage(byte[] image, string message, Action<string, object> completionHandler) {
			Debug.Log("Facebook: posted an image of " + image.Length + " bytes: " + message);
			completionHandler(null, "posted");
		}

		public void postMessage(string message, Action<string, object> completionHandler) {
			Debug.Log("Facebook: posted the message: " + message);
			completionHandler(null, "posted");
		}
	}
}
