// Stand-in for the Unity engine's API, written for this project: Instantiate's copy of an object tree.
// Fields are copied the way the engine's serialization would: values and strings as they are, references to
// objects inside the copied tree pointed at their copies, lists/arrays and [Serializable] classes copied deeply,
// delegates, [NonSerialized] fields and other library classes left as the new instance's constructor made them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	static class Cloner {
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly object Keep = new object();

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) {
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				map[original] = copy;
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject root = CopyTree(src, map);
			foreach (KeyValuePair<object, object> p in new List<KeyValuePair<object, object>>(map))
				if (p.Key is Component c && !(c is Transform)) {
					CopyFields(c, p.Value, map);
					if (c is Behaviour b) ((Behaviour)p.Value).on = b.on;
				}
			root.name = src.name + "(Clone)";
			root.transform.localPosition = position ?? src.transform.position;
			root.transform.localRotation = rotation ?? src.transform.rotation;
			Engine.Sync(root);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map) {
			GameObject go = new GameObject(src.name);
			go.active = src.active;
			go.layer = src.layer;
			go.tag = src.tag;
			map[src] = go;
			Transform s = src.transform, t = go.transform;
			map[s] = t;
			t.localPosition = s.localPosition;
			t.localRotation = s.localRotation;
			t.localScale = s.localScale;
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed) map[c] = go.NewComponent(c.GetType());
			foreach (Transform child in s.children)
				if (!child.destroyed) CopyTree(child.gameObject, map).transform.Attach(t);
			return go;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map) {
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Flags)) {
					// Private fields without SerializeField are copied here too, unlike Unity's
					// Instantiate, which copies only serialized fields and leaves the others as
					// the new instance's constructor set them.
					if (f.IsNotSerialized || f.IsLiteral) continue;
					object v = Copy(f.GetValue(src), map);
					if (v != Keep) f.SetValue(dst, v);
				}
		}

		static object Copy(object v, Dictionary<object, object> map) {
			if (v == null || v is string) return v;
			Type t = v.GetType();
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			if (v is Delegate) return Keep;
			if (t.IsPrimitive || t.IsEnum || v is decimal) return v;
			if (map.TryGetValue(v, out object done)) return done;
			if (v is Array a) {
				Array b = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = b;
				for (int i = 0; i < a.Length; i++) b.SetValue(Copy(a.GetValue(i), map) is var x && x != Keep ? x : null, i);
				return b;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList l = (IList)Activator.CreateInstance(t), src = (IList)v;
				map[v] = l;
				foreach (object e in src) l.Add(Copy(e, map) is var x && x != Keep ? x : null);
				return l;
			}
			if (t.Namespace != null && t.Namespace.StartsWith("System")) return t.IsValueType ? v : Keep;
			if (t.IsValueType) {
				object box = RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, box, map);
				return box;
			}
			if (!t.IsSerializable) return Keep;
			object copy = RuntimeHelpers.GetUninitializedObject(t);
			map[v] = copy;
			CopyFields(v, copy, map);
			return copy;
		}
	}
}
