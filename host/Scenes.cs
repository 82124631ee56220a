// The start: builds the scenes in code as the Unity editor holds them (the objects, their components and
// inspector values, the prefabs that controllers instantiate and the assets loaded through Resources).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes {
	/// <summary>
	/// The names by which each scene is registered and loaded.
	/// </summary>
	public const string First = "first";
	public const string Intro = "intro";
	public const string Game = "scene";
	public const string AnimationTester = "CitizenAnimationTester";

	/// <summary>
	/// Binds each scene name to the method that builds it; BuildFirst loads Intro by this name.
	/// </summary>
	public static void Register() {
		PlayerLoop.RegisterScene(First, BuildFirst);
		PlayerLoop.RegisterScene(Intro, BuildIntro);
		PlayerLoop.RegisterScene(Game, BuildGame);
		PlayerLoop.RegisterScene(AnimationTester, BuildAnimationTester);
	}

	#region helpers
	/// <summary>
	/// A child whose parent is not in a scene is made as a prefab, so a prefab's children stay out
	/// of the scene as well. The child takes its parent's layer, or layer 0 without a parent.
	/// </summary>
	static GameObject Obj(string name, Transform parent, params Type[] components) {
		var go = parent != null && !PlayerLoop.InScene(parent.gameObject) ? PlayerLoop.Prefab(name) : new GameObject(name);
		go.transform.parent = parent;
		// the editor places a child by its local position
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		go.layer = parent != null ? parent.gameObject.layer : 0;
		foreach (var c in components) go.AddComponent(c);
		return go;
	}

	// a template that controllers instantiate; kept out of the scene
	static GameObject Pre(string name, params Type[] components) {
		var go = PlayerLoop.Prefab(name);
		foreach (var c in components) go.AddComponent(c);
		return go;
	}

	/// <summary>
	/// Blank caches by name, so every request for "arm", for example, returns the same sprite.
	/// </summary>
	static readonly Dictionary<string, UnityEngine.Sprite> sprites = new Dictionary<string, UnityEngine.Sprite>();

	// missing art: a blank sprite of 100 by 100 pixels (one world unit)
	static UnityEngine.Sprite Blank(string name) {
		UnityEngine.Sprite sprite;
		if (!sprites.TryGetValue(name, out sprite)) {
			var texture = new Texture2D(100, 100) { name = name };
			sprite = UnityEngine.Sprite.Create(texture, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
			sprite.name = name;
			sprites[name] = sprite;
		}
		return sprite;
	}

	static SpriteRenderer Sprite(GameObject go, string art) {
		// Reuses a SpriteRenderer that the object already has rather than adding a second one.
		var renderer = go.GetComponent<SpriteRenderer>() ?? go.AddComponent<SpriteRenderer>();
		renderer.sprite = Blank(art);
		return renderer;
	}

	// something that can be clicked: a sprite, its collider and the Clickable
	static Clickable Button(string name, Transform parent, Vector3 localPosition, Interactable.Position position) {
		var go = Obj(name, parent);
		Sprite(go, name);
		go.AddComponent<BoxCollider2D>();
		var clickable = go.AddComponent<Clickable>();
		clickable.position = position;
		go.transform.localPosition = localPosition;
		return clickable;
	}

	/// <summary>
	/// One state for each name, played from a clip of the same name for 1 second, with no
	/// transitions.
	/// </summary>
	static RuntimeAnimatorController Controller(params string[] states) {
		var controller = new RuntimeAnimatorController();
		foreach (var s in states) controller.AddState(s, s, 1f);
		return controller;
	}

	/// <summary>
	/// Reads the numbers as pairs of time and value; an odd last number is dropped, so Curve(0, 1,
	/// 2) gives the single key (0, 1).
	/// </summary>
	static AnimationCurve Curve(params float[] timeValues) {
		var keys = new List<Keyframe>();
		for (int i = 0; i + 1 < timeValues.Length; i += 2) keys.Add(new Keyframe(timeValues[i], timeValues[i + 1]));
		return new AnimationCurve(keys.ToArray());
	}

	/// <summary>
	/// Values below zero are left out, so a database built from this list has no entry for them.
	/// </summary>
	static T[] Values<T>() where T : struct { return Enum.GetValues(typeof(T)).Cast<T>().Where(v => Convert.ToInt32(v) >= 0).ToArray(); }
	#endregion

	#region first and intro
	// the lite version shows an ad before the intro
	static void BuildFirst() {
		var load = Obj("LoadLevel", null, typeof(LoadLevel)).GetComponent<LoadLevel>();
		load.levelName = Intro;
	}

	/// <summary>
	/// The video state runs for 3 and then reaches done, either on "end" or without a condition;
	/// "play video" starts it from idle.
	/// </summary>
	static void BuildIntro() {
		Camera(Obj("Main Camera", null), 5f).tag = "MainCamera";
		var intro = Obj("IntroScreen", null, typeof(IntroScreen)).GetComponent<IntroScreen>();
		var video = Obj("Video", intro.transform, typeof(Animator));
		Sprite(video, "intro video");
		var controller = new RuntimeAnimatorController();
		controller.AddState("idle", "", 0f);
		controller.AddState("video", "", 3f);
		controller.AddState("done", "", 0f);
		controller.AddTransition("idle", "video", "play video");
		controller.AddTransition("video", "done", "end");
		controller.AddTransition("video", "done", null);
		intro.video = video.GetComponent<Animator>();
		intro.video.runtimeAnimatorController = controller;
		intro.loadingText = Obj("LoadingText", intro.transform, typeof(TextMesh)).GetComponent<TextMesh>();
		intro.videoTextures = new[] { Blank("video frame").texture };
		intro.videoAudio = new AudioClip { name = "intro", length = 3f };
	}

	/// <summary>
	/// Keeps x and y and sets z to -10, so a caller that moves the camera afterwards has to give z
	/// again.
	/// </summary>
	static GameObject Camera(GameObject go, float size) {
		var camera = go.AddComponent<Camera>();
		camera.orthographicSize = size;
		go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, -10);
		return go;
	}
	#endregion
}
