using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using JsonFx.Json;

public class ServerCommunication : MonoBehaviour {
	static ServerCommunication _instance;
	/// <summary>
	/// Only looks the component up in the scene; with none present this returns null.
	/// </summary>
	public static ServerCommunication instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<ServerCommunication>();
			}
			return _instance;
		}
	}

	public struct SpectatorInfo {
		public string userShortCode;
		public int saveSlot;
		public HelperFunctions.SaveKey homeKey;
	}

	public SpectatorInfo spectatorInfo;

	public static string serverAddress = "https://api.game-backend.example/api/v1/";
	
	public int userID = -1;
	public string userShortCode = string.Empty;
	public string userLongCode = string.Empty;

	public Action OnSocialPlayAllowedChange;

	public bool SocialPlayAllowed() {
		// A missing key counts as 1, so social play is on until it is turned off.
		if (PlayerPrefs.GetInt("SocialPlayAllowed", 1) == 1) {
			return true;
		} else {
			return false;
		}
	}

	public void SetSocialPlayAllowed(bool allow) {
		PlayerPrefs.SetInt("SocialPlayAllowed", allow ? 1 : 0);

		if (allow) {
			InitUser();
		}
		
		if (OnSocialPlayAllowedChange != null) {
			OnSocialPlayAllowedChange();
		}
	}

	// Use this for initialization
	void Awake () {
		InitUser();
	}

	/// <summary>
	/// Raising the event in Start, after the scene's Awake calls, lets listeners that subscribed in
	/// Awake see the initial setting.
	/// </summary>
	void Start() {
		if (OnSocialPlayAllowedChange != null) {
			OnSocialPlayAllowedChange();
		}
	}

	void InitUser() {
		if (SocialPlayAllowed()) {
			if (PlayerPrefs.HasKey("userInfo")) {
				UserInfoLoaded(PlayerPrefs.GetString("userInfo"));
			} else {
				GenerateUser(UserInfoLoaded);
			}
		} else {
			Debug.LogWarning("Social play not allowed");
		}
	}

	/// <summary>
	/// The raw JSON is cached in PlayerPrefs before parsing, so later launches take the HasKey
	/// branch in InitUser and reuse this identity instead of creating a new user.
	/// </summary>
	void UserInfoLoaded(string userInfo) {
		PlayerPrefs.SetString("userInfo", userInfo);
		
		Dictionary<string, object> userInfoDict = JsonReader.Deserialize<Dictionary<string, object>>(userInfo);
		
		userID = (int)userInfoDict["id"];
		userShortCode = (string)userInfoDict["shortCode"];
		userLongCode = (string)userInfoDict["longCode"];
	}

	void GenerateUser (Action<string> onSuccess, Action<int, string> onFailed = null) {
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Content-Type", "application/json");
		headers.Add("Accept", "application/json");
		headers.Add("X-Device-Type", string.Empty + Application.platform);

		// A one-byte body rather than null makes WWW send a POST, which creates the user; the read
		// calls pass null and go out as GET.
		StartCoroutine(ServerCall(serverAddress + "users", new byte[1], headers, onSuccess, onFailed));
	}

	public void GetRandomUser(Action<string> onSuccess, Action<int, string> onFailed = null) {
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Content-Type", "application/json");
		headers.Add("Accept", "application/json");
		headers.Add("X-Device-Type", string.Empty + Application.platform);

		StartCoroutine(ServerCall(serverAddress + "users/random", null, headers, onSuccess, onFailed));
	}

	public void GetSaveGames(string shortCode, Action<string> onSuccess, Action<int, string> onFailed = null) {
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Content-Type", "application/json");
		headers.Add("Accept", "application/json");
		headers.Add("X-Short-Code", shortCode);
		headers.Add("X-Device-Type", string.Empty + Application.platform);

		StartCoroutine(ServerCall(serverAddress + "save-games", null, headers, onSuccess, onFailed));
	}

	public void GetSaveGame(int saveID, string shortCode, Action<string> onSuccess, Action<int, string> onFailed = null) {
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Content-Type", "application/json");
		headers.Add("Accept", "application/json");
		headers.Add("X-Short-Code", shortCode);
		headers.Add("X-Device-Type", string.Empty + Application.platform);
		
		StartCoroutine(ServerCall(serverAddress + "save-games/" + saveID, null, headers, onSuccess, onFailed));
	}

	public void SaveData(int saveID, string data, Action<string> onSuccess, Action<int, string> onFailed = null) {
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Content-Type", "application/json");
		headers.Add("Accept", "application/json");
		headers.Add("X-Long-Code", userLongCode);
		headers.Add("X-Device-Type", string.Empty + Application.platform);
		// WWW only sends GET or POST, so this goes out as a POST carrying the override header.
		// Writes carry the long code rather than the short one.
		headers.Add("X-HTTP-Method-Override", "PUT");
		
		byte[] bytes = Encoding.Default.GetBytes(data.ToCharArray());
		
		StartCoroutine(ServerCall(serverAddress + "save-games/" + saveID, bytes, headers, onSuccess, onFailed));
	}

	/// <summary>
	/// Failure codes are -1 for a transport error (refined in ThrowError), 1 when social play is
	/// off, and 2 when the reply is not JSON. onSuccess receives the decoded body text only after
	/// IsJson accepts it.
	/// </summary>
	IEnumerator ServerCall(string url, byte[] data, Dictionary<string, string> headers, Action<string> onSuccess, Action<int, string> onFailed = null) {
		if (SocialPlayAllowed()) {
			WWW www = new WWW(url, data, headers);
			yield return www;
			
			if (!string.IsNullOrEmpty(www.error)) {
				ThrowError(-1, www.error, onFailed);
			} else {
				string message = Encoding.Default.GetString(www.bytes);
				
				if (!IsJson(message)) {
					ThrowError(2, "Unexpected server response: " + message, onFailed);
				} else if (onSuccess != null) {
					onSuccess(message);
				}
			}
		} else {
			ThrowError(1, "Social play not allowed", onFailed);
		}
	}

	/// <summary>
	/// A transport error (-1) becomes 0 for a DNS failure. It becomes the HTTP status when the
	/// message starts with three digits, e.g. "404 Not Found" gives 404; otherwise it stays -1.
	/// Without an onFailed callback the error is logged instead.
	/// </summary>
	void ThrowError (int code, string error, Action<int, string> onFailed) {
		if (code == -1) {
			if(error.Contains("Could not contact DNS servers")) {
				code = 0;
			} else {
				int pull = 0;
				if(int.TryParse(error.Substring(0, 3), out pull)) {
					code = pull;
				}
			}
		}
		
		Debug.Log(code);
		
		if (onFailed != null) {
			onFailed(code, error);
		} else {
			Debug.LogError(code + ": " + error);
		}
	}

	/// <summary>
	/// The text counts as valid when JsonFx parses it without throwing; the parsed result is
	/// discarded.
	/// </summary>
	bool IsJson (string s) {
		try {
			JsonReader.Deserialize(s);
			
			return true;
		} catch (Exception ex) {
			Debug.LogError("IsJson() error: " + ex.Message);
			
			return false;
		}
	}
}
