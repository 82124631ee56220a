using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Globalization;

/// <summary>
/// Singleton loaded from a Resources asset. Each folder under Resources/Localization is a language,
/// and its tables map an asset name to a path relative to that folder. On a language change it
/// loads stringFiles into Local.
/// </summary>
public class LocalizationController : MonoBehaviour{
	/// <summary>
	/// The CultureInfo names of the supported languages.
	///	The names can contain dashes to include a culture language in the CultureInfo name.
	///	The first item of the list is the default language
	/// </summary>
	[HideInInspector]
	public string[] languages;
	
	/// <summary>
	/// All the paths to TextAssets that are children to one of the set languages.
	/// </summary>
	[HideInInspector]
	public string[] textPaths;
	
	/// <summary>
	/// All the paths to Texture2D that are children to one of the set languages.
	/// </summary>
	[HideInInspector]
	public string[] texturePaths;
	
	/// <summary>
	/// All the paths to AudioClips that are children to one of the set languages.
	/// </summary>
	[HideInInspector]
	public string[] audioPaths;
	
	/*
	////////////////////////////////////
	/// Texts
	///
	/// When adding new textures or audios, copy the methods. 
	/// Can't currently generalize the data as they are of 
	/// different types.
	////////////////////////////////////
	*/
	
	public TextAsset[] stringFiles = new TextAsset[0];

	/// <summary>
	/// A LanguageName maps to a dictionary of LocalizedTextName and the path to the resource
	/// </summary>
	private Dictionary<string, Dictionary<string, string> > textTables;
	
	/// <summary>
	/// A TextureLocationName maps to a dictionary of LocalizedTextureName and the path to the resource
	/// </summary>
	private Dictionary<string, Dictionary<string, string> > textureTables;

	/// <summary>
	/// A LocalizedAudioName is mapped to a dictionary of AudioClipName and the path to the resource
	/// </summary>
	private Dictionary<string, Dictionary<string, string> > audioTables;
	
	/// <summary>
	/// Invoked with the text and voice languages whenever a language change is attempted.
	/// </summary>
	public System.Action<string, string> OnLanguageChange;
	
	//// Singelton instance
	public static LocalizationController get{
		get{
			if(instance == null){
				// First access does all setup. The order is needed because ChangeLanguage checks
				// the tables, so BuildPathDictionary has to run before it. Folder scanning runs
				// only in the editor; builds use the serialized path arrays.
				instance = Resources.Load("Standard/EditMode/LocalizationController", typeof(LocalizationController)) as LocalizationController;
				if(Application.isEditor){
					instance.BuildPathLists();
				}

				// Find which language is the best fit
				if(System.Array.IndexOf(instance.languages, systemLanguage) != -1){
					instance._currentLanguage = systemLanguage;
				}

				instance.BuildPathDictionary();

				// A choice saved by an earlier ChangeLanguage wins over the device language. A
				// missing voice key falls back to currentLanguage, which calls get again and
				// returns the instance already assigned, without recursing.
				if(PlayerPrefs.HasKey("CurrentTextLanguage")){
					instance.ChangeLanguage(PlayerPrefs.GetString("CurrentTextLanguage", currentLanguage), PlayerPrefs.GetString("CurrentVoiceLanguage", currentLanguage));
				}
				else
				{
					// Only these cases also set the language property, through the Languages
					// overload. The default case keeps the current language.
					switch(Application.systemLanguage)
					{
						case SystemLanguage.Danish:
							instance.ChangeLanguage(Languages.Danish);
							break;
							
						case SystemLanguage.Swedish:
							instance.ChangeLanguage(Languages.Swedish);
							break;
							
						case SystemLanguage.Norwegian:
							instance.ChangeLanguage(Languages.Norwegian);	
							break;
							
						case SystemLanguage.English:
							instance.ChangeLanguage(Languages.English);
							break;
							
						case SystemLanguage.German:
							instance.ChangeLanguage(Languages.German);
							break;
							
						case SystemLanguage.Turkish:
							instance.ChangeLanguage(Languages.Turkish);
							break;

						default:
							instance.ChangeLanguage(currentLanguage);
							break;
					}
				}
			}
			return instance;
		}
	}
	private static LocalizationController instance = null;

	/// <summary>
	/// Has no body; callers use it only to force the getter's setup.
	/// </summary>
	public void Touch()
	{
		
	}

	/// <summary>
	/// Gets the CultureInfo name of the system's language.
	/// Note: It may not correspond to any supported languages.
	/// </summary>
	public static string systemLanguage
	{
		get
		{
			// Takes the first word of the culture's English name, e.g. "Danish (Denmark)" gives
			// "Danish", so it can match a folder name.
			return CultureInfo.CurrentCulture.EnglishName.Split(new char[]{' '})[0];
		}
	}
	
	/// <summary>
	/// Gets or sets the current language, if set to a new language, will trigger a language change.
	/// Will also update the Default Localization object with the new values.
	/// </summary>
	public static string currentLanguage
	{
		get
		{
			return get._currentLanguage;
		}
		set
		{
			// Goes through ChangeLanguage, so an unsupported value is logged and ignored, but
			// OnLanguageChange still fires.
			LocalizationController.get.ChangeLanguage(value);
		}
	}
	
	/// <summary>
	/// Gets the default language.
	/// This a readonly property that will look up the language from an internal list.
	/// If the list is changed, this will change accordingly.
	/// </summary>
	public static string defaultLanguage
	{
		get
		{
			return get._defaultLanguage;
		}
	}

	/// <summary>
	/// Builds all the paths lists from the slected language directories in /Resources/Localization/
	/// Materials, Prefabs and other GameObjects are not included in the list
	/// </summary>
	[ContextMenu("Build Path Lists")]
	public void BuildPathLists()
	{
		// Every subfolder is taken as a language. This uses the file system under dataPath.
		languages = Directory.GetDirectories(Application.dataPath+"/Resources/Localization/");
		for(int i = 0; i < languages.Length; i++)
		{
			languages[i] = Utilities.GetDirectoryName(languages[i]);
		}
		
		List<string> textPathList = new List<string>();
		// Paths from all languages are merged into one list without duplicates. Each language
		// later gets a dictionary built from this same union.
		foreach(var language in languages)
		{
			FindPathsTo<TextAsset>(Application.dataPath+"/Resources/Localization/" + language, ref textPathList);
		}
		textPaths = new string[textPathList.Count];
		textPathList.CopyTo(textPaths);
		
		List<string> texturePathList = new List<string>();
		foreach(var language in languages)
		{
			FindPathsTo<Texture2D>(Application.dataPath+"/Resources/Localization/"+language, ref texturePathList);
		}
		texturePaths = new string[texturePathList.Count];
		texturePathList.CopyTo(texturePaths);
		
		List<string> audioPathList = new List<string>();
		foreach(var language in languages)
		{
			FindPathsTo<AudioClip>(Application.dataPath+"/Resources/Localization/"+language, ref audioPathList);
		}
		audioPaths = new string[audioPathList.Count];
		audioPathList.CopyTo(audioPaths);
		
		BuildPathDictionary();
	}
	
	private void FindPathsTo<T>(string dir, ref List<string> pathList) where T:UnityEngine.Object
	{
		foreach(var filePath in Directory.GetFiles(dir))
		{
			// Use Unit Path separator type
			string path = filePath.Replace(Application.dataPath+"/Resources/", string.Empty);
			if(Application.platform == RuntimePlatform.WindowsEditor)
			{
				// Resources.Load and the '/' splits below expect forward slashes.
				path = path.Replace(@"\", @"/");
			}

			if(path.IndexOf(".") != -1)
			{
				// Resources.Load takes paths without an extension; only the text after the last
				// '.' is cut, so "a.b.txt" becomes "a.b".
				path = path.Substring(0, path.LastIndexOf("."));
			}
			
			// Ensure that the asset is there and is of the desired type
			var tmpAsset = Resources.Load(path, typeof(T)) as T;
			// Files that don't load as T are skipped, so each list holds only assets of its own
			// type.
			if(tmpAsset)
			{
				// Example: "Localization/English/Text/Strings" becomes "Text/Strings", the same
				// for every language.
				path = path.Remove(0, path.IndexOf("/")+1); // Remove "Localization/"
				path = path.Remove(0, path.IndexOf("/")+1); // Remove "$Language$"
				
				// Only add new paths
				if(!pathList.Contains(path))
				{
					pathList.Add(path);
				}
			}
		}
		
		foreach(var directory in Directory.GetDirectories(dir))
		{
			FindPathsTo<T>(directory, ref pathList);
		}
	}
	
	/// <summary>
	/// Builds the path dictionary from the path lists
	/// </summary>
	private void BuildPathDictionary()
	{
		// Rebuilt from scratch. languages and the three path arrays must already be set.
		textTables = new Dictionary<string, Dictionary<string, string>>();
		textureTables = new Dictionary<string, Dictionary<string, string>>();
		audioTables = new Dictionary<string, Dictionary<string, string>>();
		
		foreach(var language in languages)
		{	
			// All three tables get the same set of language keys, so a language is either in all
			// of them or in none.
			textTables.Add(language, GeneratePathsDictionary<TextAsset>(textPaths, language));
			textureTables.Add(language, GeneratePathsDictionary<Texture2D>(texturePaths, language));
			audioTables.Add(language, GeneratePathsDictionary<AudioClip>(audioPaths, language));
		}
	}
	
	/// <summary>
	/// Generates the paths dictionary used by the generated Localization script.
	/// </summary>
	/// <returns>The paths dictionary with the asset's name as key, and the ReourcePath as value.</returns>
	/// <param name="paths">The paths to find the file and get the name of the asset.</param>
	/// <param name="language">Language to use when looking up in "Resources/Localization/*</param>
	private Dictionary<string, string> GeneratePathsDictionary<T>(string[] paths, string language) where T:UnityEngine.Object
	{
		Dictionary<string, string> pathDictionary = new Dictionary<string, string>();
		foreach(var path in paths)
		{
			// Get asset name from path
			var fileName = path.Remove(0, path.LastIndexOf("/")+1);
			if(fileName != string.Empty)
			{
				if(!pathDictionary.ContainsKey(fileName))
				{
					pathDictionary.Add(fileName, path);
				}
			}
			else
			{
				//Resource path: Localization/$Language$/PathList[index];
				Debug.LogWarning(string.Format("Asset name was empty for {0} at {1}", typeof(T), "Localization/" + language + path));
			}
		}
		return pathDictionary;
	}
	
	/// <summary>
	/// Gets the localized string version of the key.
	/// Will look up the path dictionary to check if it contains a localized text with the key.
	/// The path dictionary is built into the script during import from "Text/Localization.txt"
	/// </summary>
	/// <returns>The asset at the path version of the key. Null if key isn't found.</returns>
	public TextAsset this[TextAsset text]{
		get{
			// The given asset serves only as a key through its name; the result comes from the
			// current language, with fallback.
			if(text != null)
			{
				var localizedText = GetTextAssetByName(text.name);
				
				if(localizedText)
				{
					return localizedText;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Gets the localized string version of the key.
	/// Will look up the path dictionary to check if it contains a localized text with the key.
	/// The path dictionary is built into the script during import from "Text/Localization.txt"
	/// </summary>
	/// <returns>The asset at the path version of the key. Null if key isn't found.</returns>
	public Texture2D this[Texture2D texture]{
		get{
			if(texture!=null){
				var localizedTexture = GetTexture2DByName(texture.name);
				
				if(localizedTexture){
					return localizedTexture;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Gets the localized string version of the key.
	/// Will look up the path dictionary to check if it contains a localized text with the key.
	/// The path dictionary is built into the script during import from "Text/Localization.txt"
	/// </summary>
	/// <returns>The asset at the path version of the key. Null if key isn't found.</returns>
	public AudioClip this[AudioClip clip]{
		get{
			if(clip!=null){
				var localizedAudioClip = GetAudioClipByName(clip.name);
				
				if(localizedAudioClip){
					return localizedAudioClip;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Gets the text asset by name using the LocalizationController's currentLanguage.
	/// </summary>
	/// <returns>The text asset by name.</returns>
	/// <param name="name">Name.</param>
	public TextAsset GetTextAssetByName(string name)
	{
		return GetTextAssetByName(name, currentLanguage);
	}

	/// <summary>
	/// Gets the text asset by name in the language
	/// </summary>
	/// <returns>The text asset by name.</returns>
	/// <param name="name">Name.</param>
	/// <param name="language">Language.</param>	
	public TextAsset GetTextAssetByName(string name, string language)
	{
		return GetTextAssetByName(name, language, true);
	}
	
	/// <summary>
	/// Gets the text asset by name in the language.
	/// If fallback is true, it will fallback to the default language if it doesn't exist in the current language.
	/// Only time to set it to false is in the case of a fallback to default language has already occured, or if
	/// the checking if the default language got the text.
	/// </summary>
	/// <returns>The text asset by name.</returns>
	/// <param name="name">Name.</param>
	/// <param name="language">Language.</param>	
	TextAsset GetTextAssetByName(string name, string language, bool fallback)
	{
		// With fallback true, a miss retries once in defaultLanguage with fallback false, which
		// ends the recursion.
		if(textTables.ContainsKey(language))
		{
			// Lookup the right language dictionary
			Dictionary<string,string> languageTextAssetTable = textTables[language];
			
			if(languageTextAssetTable != null)
			{
				// Get the path to the text asset
				if(languageTextAssetTable.ContainsKey(name))
				{
					return LoadAsset<TextAsset>(language, languageTextAssetTable[name]);
				}
				else
				{
					Debug.LogWarning(string.Format("{0} not found in text table for the language ({1})", name, language));
				}
			}
			else
			{
				Debug.LogWarning(string.Format("There doesn't exist a text table for the language ({0})", language));
			}
		}
		else
		{
			Debug.LogWarning(string.Format("There are no entry for {0} in the test assets table", language));
		}
		
		// Get asset in default language
		if(fallback && language != defaultLanguage)
		{
			return GetTextAssetByName(name, defaultLanguage, false);
		}
		
		return null;
	}
	
	/// <summary>
	/// Tells wether the text table have the key in the current language
	/// </summary>
	public bool HasTextAsset(string name)
	{
		// Checks only the current language, with no fallback.
		if(textTables.ContainsKey(currentLanguage))
		{
			// Lookup the right language dictionary
			var languageTextAssetTable = textTables[currentLanguage];
			if(languageTextAssetTable != null && languageTextAssetTable.ContainsKey(name)){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Gets the Texture2D by name using the LocalizationController's currentLanguage.
	/// </summary>
	/// <returns>The Texture2D by name.</returns>
	/// <param name="name">Name.</param>
	public Texture2D GetTexture2DByName(string name)
	{
		return GetTexture2DByName(name, currentLanguage);
	}
	
	/// <summary>
	/// Gets the Texture2D by name in the language
	/// </summary>
	/// <returns>The Texture2D by name.</returns>
	/// <param name="name">Name.</param>
	/// <param name="language">Language.</param>	
	public Texture2D GetTexture2DByName(string name, string language)
	{
		return GetTexture2DByName(name, language, true);
	}

	/// <summary>
	/// Gets the Texture2D by name in the language.
	/// If fallback is true, it will fallback to the default language if it doesn't exist in the current language.
	/// Only time to set it to false is in the case of a fallback to default language has already occured, or if
	/// the checking if the default language got the text.
	/// </summary>
	/// <returns>The Texture2D by name.</returns>
	/// <param name="name">Name.</param>
	/// <param name="language">Language.</param>	
	Texture2D GetTexture2DByName(string name, string language, bool fallback)
	{
		if(textureTables.ContainsKey(language))
		{
			// Lookup the right language dictionary
			Dictionary<string,string> languageTextureTable = textureTables[language];
			
			if(languageTextureTable != null)
			{
				// Get the path to the texture
				if(languageTextureTable.ContainsKey(name))
				{
					return LoadAsset<Texture2D>(language, languageTextureTable[name]);
				}
				else
				{
					Debug.LogWarning(string.Format("{0} not found in texture table for the language ({1})", name, language));
				}
			}
			else
			{
				Debug.LogWarning(string.Format("There doesn't exist a texture table for the language ({0})", language));
			}
		}
		else
		{
			Debug.LogWarning(string.Format("There are no entry for {0} in the texture tables", language));
		}
		
		// Get texture in default language
		if(fallback && language != defaultLanguage)
		{
			return GetTexture2DByName(name, defaultLanguage, false);
		}
		
		return null;
	}

	/// <summary>
	/// Tells wether the texture table have the key in the current language
	/// </summary>
	public bool HasTexture2D(string name)
	{
		if(textureTables.ContainsKey(currentLanguage))
		{
			// Lookup the right language dictionary
			var languageTextureTable = textureTables[currentLanguage];
			if(languageTextureTable != null && languageTextureTable.ContainsKey(name)){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Gets the AudioClip by name in the English language.
	/// </summary>
	/// <returns>The AudioClip by name.</returns>
	/// <param name="name">Name.</param>	
	public AudioClip GetAudioClipByName(string name)
	{
		// Always asks for "English" rather than the current language; GetLocalizedAudioClip
		// follows currentLanguage.
		return GetAudioClipByName(name, "English");
	}

	/// <summary>
	/// Gets the AudioClip by name using the LocalizationController's currentLanguage.
	/// </summary>
	/// <returns>The AudioClip by name.</returns>
	/// <param name="name">Name.</param>
	public AudioClip GetLocalizedAudioClip(string name)
	{
		return GetAudioClipByName(name, currentLanguage);
	}
	
	/// <summary>
	/// Gets the AudioClip by name in the language
	/// </summary>
	/// <returns>The AudioClip by name.</returns>
	/// <param name="name">Name.</param>
	/// <param name="language">Language.</param>		
	public AudioClip GetAudioClipByName(string name, string language)
	{
		return GetAudioClipByName(name, language, true);
	}

	/// <summary>
	/// Gets the AudioClip by name in the language.
	/// If fallback is true, it will fallback to the default language if it doesn't exist in the current language.
	/// Only time to set it to false is in the case of a fallback to default language has already occured, or if
	/// the checking if the default language got the text.
	/// </summary>
	/// <returns>The AudioClip by name.</returns>
	/// <param name="name">Name.</param>
	/// <param name="language">Language.</param>		
	AudioClip GetAudioClipByName(string name, string language, bool fallback)
	{
		if(audioTables.ContainsKey(language))
		{
			// Lookup the right language dictionary
			Dictionary<string, string> languageAudioClipTable = audioTables[language];
			
			if(languageAudioClipTable != null)
			{
				// Get the path to the audioclip
				if(languageAudioClipTable.ContainsKey(name))
				{
					return LoadAsset<AudioClip>(language, languageAudioClipTable[name]);
				}
				else
				{
					Debug.LogWarning(string.Format("{0} not found in audio table for the language ({1})", name, language));
				}
			}
			else
			{
				Debug.LogWarning(string.Format("There doesn't exist a audio table for the language ({0})", language));
			}
		}
		else
		{
			Debug.LogWarning(string.Format("There are no entry for {0} in the audio tables", language));
		}

		// Get audioClip in default language
		if(fallback)
		{
			return GetAudioClipByName(name, defaultLanguage, false);
		}
		
		return null;
		
	}

	/// <summary>
	/// Tells wether the audio clip table have the key in the current language
	/// </summary>
	public bool HasAudioClip(string name)
	{
		if(audioTables.ContainsKey(currentLanguage))
		{
			var languageAudioClipTable = audioTables[currentLanguage];
			if(languageAudioClipTable != null && languageAudioClipTable.ContainsKey(name)){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Loads a generic type of asset.
	/// </summary>
	/// <returns>The asset.</returns>
	/// <param name="language">Language.</param>
	/// <param name="path">Path to resource in the language, e.g: path = "Bundle/Icons/Wrench_LOW" loads "Localization/$language$/Path".</param>
	private T LoadAsset<T>(string language, string path) where T:UnityEngine.Object{
		var asset = Resources.Load("Localization/"+language+"/"+path, typeof(T)) as T;
		// An asset with an empty name is also logged, but it is still returned.
		if(asset == null || asset.name == string.Empty)
		{
			Debug.LogWarning(string.Format("No resource of type {0} found for path Localization/{1}/{2}", typeof(T), language, path));
		}
		return asset;
	}

	/// <summary>
	/// The language property used by building the external files, which has language enumerations.
	/// </summary>
	/// <value>The language.</value>
	public Languages language{get; private set;}

	/// <summary>
	/// Attempts to change the language.
	/// Does nothing if the language doesn't exist.
	/// </summary>
	/// <param name="language">Language.</param>
	public void ChangeLanguage(string language)
	{
		ChangeLanguage(language, language);
	}

	/// <summary>
	/// Use this to set the language if you are using external files, which are built with the language enumeration
	/// </summary>
	/// <param name="language">Language to change to.</param>
	public void ChangeLanguage(Languages language)
	{
		// The enum name must match a folder name, e.g. Languages.Danish gives "Danish".
		this.language = language;
		ChangeLanguage(language.ToString(), language.ToString());
	}
	
	/// <summary>
	/// Change the language.
	/// Attempts to change the text and voice over languages.
	/// The voice over language defaults to the language if not entered.
	/// Implemented if the source will change with the text.
	/// </summary>
	/// <param name="language">Language.</param>
	public void ChangeLanguage(string textLanguage, string voiceLanguage)
	{
		// If the language is missing, nothing changes: no saved preference and no reload of
		// strings.
		if(	textTables.ContainsKey(textLanguage) && 
			textureTables.ContainsKey(textLanguage) &&
			audioTables.ContainsKey(textLanguage))
		{
			// Only the text language is stored here.
			PlayerPrefs.SetString("CurrentTextLanguage", textLanguage);
			
			_currentLanguage = textLanguage;
			// Strings are cleared, then loaded in stringFiles order. A key from an earlier file
			// wins over the same key in a later one.
			Local.ClearStrings();
			
			foreach(var stringFile in stringFiles)
			{
				if(stringFile != null)
				{
					if(textTables[currentLanguage].ContainsKey(stringFile.name))
					{
						Local.LoadStringsAdditive(GetTextAssetByName(stringFile.name), currentLanguage);
					}
					else
					{
						Debug.LogWarning(string.Format("{1} doesn't exist for current language ({0})", currentLanguage, stringFile.name));
						// GetTextAssetByName already falls back to defaultLanguage; the language
						// argument only labels warnings.
						Local.LoadStringsAdditive(GetTextAssetByName(stringFile.name), defaultLanguage);
					}
				}
			}
		}
		// If no localization exist for the language, report it to the user
		else
		{
			Debug.LogWarning(string.Format("Could not change to {0} as it isn't supported", textLanguage));
		}
		
		// Execute changed language event
		if(OnLanguageChange != null)
		{
			OnLanguageChange(textLanguage, voiceLanguage);
		}
	}
	
	/// <summary>
	/// Check if the tables for each language are the same
	/// </summary>
	public void Validate()
	{
		Debug.Log("Validating text tables");
		ValidateTable(textTables);
		
		Debug.Log("Validating texture tables");
		ValidateTable(textureTables);
		
		Debug.Log("Validating audio tables");
		ValidateTable(audioTables);
	}
	
	/// <summary>
	/// Compares each pair of languages once in both directions; n languages give n(n-1)/2 pairs,
	/// e.g. 6 languages give 15.
	/// </summary>
	void ValidateTable(Dictionary<string ,Dictionary<string, string> > table)
	{
		List<string> langList = new List<string>();
		List<Dictionary<string,string> > dictionaryList = new List<Dictionary<string, string>>();
		foreach(var langDict in table)
		{
			langList.Add(langDict.Key);
			dictionaryList.Add(langDict.Value);
		}
		
		for(int i = 0; i < table.Count; i++)
		{
			for(int j = i+1; j < table.Count; j++)
			{
				var fromDict = dictionaryList[i];
				var toDict = dictionaryList[j];
				
				// Check translations from language
				foreach(var langTextPair in fromDict)
				{
					if(!toDict.ContainsKey(langTextPair.Key))
					{
						Debug.LogWarning(string.Format("{0} doesn't have the file {1} that {2} has", langList[j], langTextPair.Key, langList[i]));
					}
				}
				
				// Check translations to language
				foreach(var langTextPair in toDict)
				{
					if(!fromDict.ContainsKey(langTextPair.Key))
					{
						Debug.LogWarning(string.Format("{0} doesn't have the file {1} that {2} has", langList[i], langTextPair.Key, langList[j]));
					}
				}
			}
		}
	}

	[ContextMenu("Print All Tables")]
	void PrintAllTables()
	{
		string log = string.Empty;
		
		log += "TEXT ASSETES\n";
		foreach(var languageDictPair in textTables)
		{
			log += languageDictPair.Key + ":\n";
			foreach(var textDictPair in languageDictPair.Value)
			{
				log+= textDictPair.Key + " " +textDictPair.Value + "\n";
			}
		}
		
		log += "TEXTURE ASSETES\n";
		foreach(var languageDictPair in textureTables)
		{
			log += languageDictPair.Key + ":\n";
			foreach(var textDictPair in languageDictPair.Value)
			{
				log+= textDictPair.Key + " " +textDictPair.Value + "\n";
			}
		}
		
		log += "AUDIO ASSETES\n";
		foreach(var languageDictPair in audioTables)
		{
			log += languageDictPair.Key + ":\n";
			foreach(var textDictPair in languageDictPair.Value)
			{
				log+= textDictPair.Key + " " +textDictPair.Value + "\n";
			}
		}
		
		Debug.Log(log);
	}
	
	[ContextMenu("Use Danish")]
	void UseDanish()
	{
		get.ChangeLanguage("Danish");
	}
	
	[ContextMenu("Use English")]
	void UseEnglish()
	{
		get.ChangeLanguage("English");
	}

	/// <summary>
	/// Every fallback lookup targets this language.
	/// </summary>
	private string _defaultLanguage = "English";
	private string _currentLanguage = "English";
}
