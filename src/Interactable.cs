using UnityEngine;
using System.Collections.Generic;

public class Interactable : MonoBehaviour {

	public enum Position {
		World,
		LowerGUI,
		UpperGUI
	}

	// set in the inspector: in the town, or on the lower or upper part of the GUI
	public Position position = Position.World;

	static List<Position> allowedPositions = new List<Position>() { Position.World, Position.LowerGUI, Position.UpperGUI };

	public static void SetAllowedNone() {
		allowedPositions.Clear();
	}

	public static void SetAllowedAll() {
		allowedPositions = new List<Position>() { Position.World, Position.LowerGUI, Position.UpperGUI };
	}

	public static void AddAllowed(Position position) {
		if (!allowedPositions.Contains(position)) {
			allowedPositions.Add(position);
		}
	}

	protected bool interactionIsAllowed() {
		return allowedPositions.Contains(position);
	}

	// the layers of the objects the GUI camera and the shop's menu camera show
	public const int guiLayer = 5;
	public const int menuLayer = 8;

	public Camera viewCamera {
		get {
			return ViewCamera(gameObject.layer);
		}
	}

	public static Camera ViewCamera(int layer) {
		if (layer == menuLayer) {
			return MenuCamera.instance.camera;
		}
		return layer == guiLayer ? GUICamera.instance.camera : Camera.main;
	}
}
