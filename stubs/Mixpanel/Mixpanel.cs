// Stand-in for the Mixpanel analytics plug-in: events are logged, nothing is sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Mixpanel {
	public static Dictionary<string, object> SuperProperties = new Dictionary<string, object>();

	public static void SendEvent(string eventName, Dictionary<string, object> properties) {
		var all = SuperProperties.Concat(properties ?? new Dictionary<string, object>()).Select(p => p.Key + "=" + p.Value);
		Debug.Log("Mixpanel: " + eventName + " {" + string.Join(", ", all) + "}");
	}
}
