// Stand-in for Unity's Instantiate (UnityEngine): clones a GameObject hierarchy with the same
// components, copies their serialized fields and points references into the cloned hierarchy
// at the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	static class Cloner {
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var go = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (go == null) {
				var copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var clone = CloneObject(go, null, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			clone.name = go.name + "(Clone)";
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			foreach (var cloned in clone.transform.Hierarchy().ToList())
				if (cloned.activeInHierarchy)
					foreach (var mb in cloned.components.OfType<MonoBehaviour>().ToList()) PlayerLoop.Awaken(mb);
			return (Object)map[original];
		}

		static GameObject CloneObject(GameObject original, Transform parent, Dictionary<object, object> map) {
			var clone = new GameObject(original.name, false);
			clone.tag = original.tag;
			clone.layer = original.layer;
			clone.active = original.active;
			map[original] = clone;
			map[original.transform] = clone.transform;
			clone.transform.localPositionValue = original.transform.localPositionValue;
			clone.transform.localRotationValue = original.transform.localRotationValue;
			clone.transform.localScaleValue = original.transform.localScaleValue;
			clone.transform.SetParentKeepLocal(parent);
			foreach (var c in original.components) {
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = clone;
				clone.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in original.transform) CloneObject(child.gameObject, clone.transform, map);
			return clone;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map) {
			for (var t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!Serialized(field)) continue;
					object value;
					if (TryCopy(field.GetValue(from), field.FieldType, map, out value)) field.SetValue(to, value);
				}
		}

		// Unity serializes public fields and [SerializeField] ones; the engine's own keep all theirs.
		static bool Serialized(FieldInfo field) {
			if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly || typeof(Delegate).IsAssignableFrom(field.FieldType)) return false;
			return field.IsPublic || field.IsDefined(typeof(SerializeField), false) || field.DeclaringType.Assembly == typeof(Object).Assembly;
		}

		static bool TryCopy(object value, Type type, Dictionary<object, object> map, out object copy) {
			copy = value;
			// Unity's serializer leaves none of these null: a null string comes back empty, a null
			// array or List comes back empty, and a null field of a [Serializable] class type
			// comes back as a new instance. This stub keeps null in all three cases. A value-type
			// field is also copied whole even when its struct lacks [Serializable], which Unity
			// would not serialize, and Object references inside such a struct still point at the
			// originals rather than the clones.
			if (value == null || value is string || type.IsValueType || type.IsEnum) return true;
			if (value is Object) {
				object mapped;
				if (map.TryGetValue(value, out mapped)) copy = mapped;
				return true;
			}
			if (type.IsArray) {
				var array = (Array)value;
				var result = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) {
					object element;
					if (!TryCopy(array.GetValue(i), type.GetElementType(), map, out element)) return false;
					result.SetValue(element, i);
				}
				copy = result;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)value) {
					object element;
					if (!TryCopy(item, type.GetGenericArguments()[0], map, out element)) return false;
					list.Add(element);
				}
				copy = list;
				return true;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract) {
				copy = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(value, copy, map);
				return true;
			}
			return false;
		}
	}
}
