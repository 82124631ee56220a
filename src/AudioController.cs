/*
 * Plays sounds by name, looking first in its own list of effects and then in the current
 * language's word and letter clips. Each name gets one AudioSource, made the first time it plays
 * and kept afterwards, so playing a name again restarts it rather than adding a second voice.
 * Queues and spelled words run as coroutines that wait for each sound to stop before starting the
 * next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioController : MonoBehaviour {

	static AudioController _instance;
	/// <summary>
	/// Finds the controller in the scene on first use and keeps it afterwards.
	/// </summary>
	public static AudioController instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(AudioController)) as AudioController;
			}
			return _instance;
		}
	}

	public float soundVolume = 1;

	public List<AudioClip> soundEffects = new List<AudioClip>();

	/// <summary>
	/// One source per sound name; entries are added and never removed.
	/// </summary>
	protected Dictionary<string, AudioSource> playing = new Dictionary<string, AudioSource>();

	// the sound effect of that name, else the word or letter sound of the current language
	protected AudioClip FindClip(string name) {
		AudioClip clip = soundEffects.Find(c => c != null && c.name == name);
		if (clip == null && LocalizationController.get.HasAudioClip(name)) {
			clip = LocalizationController.get.GetLocalizedAudioClip(name);
		}
		return clip;
	}

	public AudioSource PlaySoundEffectNow(string name) {
		return PlaySoundEffectNow(name, soundVolume);
	}

	/// <summary>
	/// A name with no clip only logs a warning and returns null, which PlayAndWait treats as
	/// nothing to wait for.
	/// </summary>
	public AudioSource PlaySoundEffectNow(string name, float volume) {
		AudioClip clip = FindClip(name);
		if (clip == null) {
			Debug.LogWarning("No sound named " + name);
			return null;
		}
		AudioSource source;
		if (!playing.TryGetValue(name, out source)) {
			source = gameObject.AddComponent<AudioSource>();
			playing.Add(name, source);
		}
		source.clip = clip;
		source.volume = volume;
		source.Play();
		return source;
	}

	public bool IsSoundPlaying(string name) {
		AudioSource source;
		return playing.TryGetValue(name, out source) && source.isPlaying;
	}

	public void StopPlayingSound(string name) {
		AudioSource source;
		if (playing.TryGetValue(name, out source)) {
			source.Stop();
		}
	}

	public void PlaySoundEffectsInQueue(List<string> names) {
		StartCoroutine(PlayInQueue(names));
	}

	/// <summary>
	/// Each name starts only after the one before it has stopped playing.
	/// </summary>
	protected IEnumerator PlayInQueue(List<string> names) {
		foreach (string name in names) {
			yield return StartCoroutine(PlayAndWait(name));
		}
	}

	// an unlock without a sound has an empty name
	protected IEnumerator PlayAndWait(string name) {
		if (name == string.Empty || PlaySoundEffectNow(name) == null) {
			yield break;
		}
		while (IsSoundPlaying(name)) {
			yield return null;
		}
	}

	public void PlayLetterAlphabeticFromCharType(CharType charType) {
		PlaySoundEffectNow(GameController.instance.letterDatabase.GetLetterDataFromType(charType).getCharAlphabeticSoundString);
	}

	public void PlayLetterPhoneticFromCharType(CharType charType, int phonetic) {
		PlaySoundEffectNow(PhoneticSoundName(charType, phonetic));
	}

	/// <summary>
	/// The letter's localized string plus "_phonetic" and the number: the same pattern BuildGame
	/// uses to register the letters' "_phonetic1" clips.
	/// </summary>
	protected string PhoneticSoundName(CharType charType, int phonetic) {
		return Local.STR[charType.ToString()] + "_phonetic" + phonetic;
	}

	// sounds out each letter of the spelled word, then says the word
	public IEnumerator SpellwordRoutine(string word, List<QuestionLetter> letters) {
		for (int i = 0; i < letters.Count; i++) {
			// letterNumericValue is cast straight to CharType, so it has to be the letter's enum
			// value.
			yield return StartCoroutine(PlayAndWait(PhoneticSoundName((CharType)letters[i].letterNumericValue, 1)));
		}
		yield return StartCoroutine(PlayAndWait(word));
	}
}
