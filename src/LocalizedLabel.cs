/*
 * Shows the localized string for stringKey on this GameObject's TextMesh. The text is set at Start
 * and again whenever LocalizationController raises OnLanguageChange, and the handler is removed in
 * OnDestroy.
 */
using UnityEngine;

public class LocalizedLabel : MonoBehaviour {
    
	public string stringKey;
	
	TextMesh _text;
	protected TextMesh text {
		get {
			if(this == null) {
				Debug.Log(gameObject);
			}
			// Cached on first use; when no TextMesh exists it logs an error and returns null.
			if(_text == null) {
				_text = GetComponent<TextMesh>();
				if(_text == null) {
					Debug.LogError("Component 'LocalizedLabel' is attached to gameobject "+gameObject.name+", with no textmesh.");
				}
			}
			return _text;
		}
	}
	
	// Use this for initialization
	void Start () {
		LocalizationController.get.OnLanguageChange += OnLanguageChange;
		SetText ();
	}

	void OnLanguageChange(string text, string voice) {
		SetText ();
	}

	void SetText() {
		if(text != null) {
			text.text = Local.STR[stringKey];
		}	
	}
	
	void OnDestroy () {
		LocalizationController.get.OnLanguageChange -= OnLanguageChange;
	}
}
