// Stand-in for Unity's Transform (UnityEngine): parent and children, world and local position,
// rotation and scale.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	/// <summary>
	/// Keeps a parent and child list and derives world values from local ones; lossyScale
	/// multiplies scales and ignores rotation, unlike Unity, which takes it from the world matrix.
	/// </summary>
	public class Transform : Component, IEnumerable {
		internal Vector3 localPositionValue;
		internal Quaternion localRotationValue = Quaternion.identity;
		internal Vector3 localScaleValue = Vector3.one;
		[System.NonSerialized] Transform parentTransform;
		[System.NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
		public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = value; } }
		public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }
		public Vector3 localEulerAngles {
			get { return localRotationValue.eulerAngles; }
			set { localRotationValue = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale {
			get { return parentTransform == null ? localScaleValue : Vector3.Scale(parentTransform.lossyScale, localScaleValue); }
		}
		public Quaternion rotation {
			get { return parentTransform == null ? localRotationValue : parentTransform.rotation * localRotationValue; }
			set { localRotationValue = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 position {
			get { return parentTransform == null ? localPositionValue : parentTransform.TransformPoint(localPositionValue); }
			set { localPositionValue = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Vector3 TransformPoint(Vector3 point) {
			return position + rotation * Vector3.Scale(lossyScale, point);
		}
		public Vector3 InverseTransformPoint(Vector3 point) {
			var local = Quaternion.Inverse(rotation) * (point - position);
			var scale = lossyScale;
			return new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
		}
		static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }

		// Keeps the world position, rotation and scale, as Unity does when the parent is set.
		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform == value) return;
				var worldPosition = position;
				var worldRotation = rotation;
				var worldScale = lossyScale;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				var parentScale = value == null ? Vector3.one : value.lossyScale;
				localScaleValue = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
				rotation = worldRotation;
				position = worldPosition;
			}
		}
		internal void SetParentKeepLocal(Transform value) {
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null) value.children.Add(this);
		}

		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// Only direct children are matched by exact name, unlike Unity's Find, which also takes
		/// slash-separated paths.
		/// </summary>
		public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }
		/// <summary>
		/// A copy is enumerated, so changes made during the loop go unseen, unlike Unity's live
		/// enumeration.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		// This object and every object below it, depth first.
		internal IEnumerable<GameObject> Hierarchy() {
			yield return gameObject;
			foreach (var child in children.ToList())
				foreach (var go in child.Hierarchy()) yield return go;
		}
	}
}
