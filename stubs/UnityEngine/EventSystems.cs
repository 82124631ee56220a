// The namespace UnityEngine.EventSystems, which some of the game's files import.
namespace UnityEngine.EventSystems {
	/// <summary>
	/// Empty, unlike Unity's namespace, which holds the event system classes.
	/// </summary>
	class EventSystemsNamespace { }
}
