// Stand-in for the Unity engine's API, written for this project: game objects.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver }

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool asset, keep, active = true;
		Transform tr;

		public GameObject(string name, params Type[] types) {
			this.name = name;
			tr = (Transform)NewComponent(typeof(Transform));
			Engine.objects.Add(this);
			foreach (Type t in types) AddComponent(t);
		}

		public Transform transform { get { return tr; } }
		/// <summary>
		/// Any int is kept as the layer in this stub, while Unity accepts only layers 0 to 31 and
		/// reports an error for others.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is stored as the tag in this stub, while Unity throws when a tag is set that
		/// is not defined in its tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && ((object)tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }
		internal bool IsAsset { get { return tr.root.gameObject.asset; } }
		internal bool Live { get { return !destroyed && activeInHierarchy && !IsAsset; } }

		public void SetActive(bool value) {
			if (active == value) return;
			active = value;
			Engine.Sync(this);
		}

		internal Component NewComponent(Type t) {
			Component c = (Component)Activator.CreateInstance(t, true);
			c.go = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t) {
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = NewComponent(t);
			Engine.SyncComponent(c);
			return c;
		}

		public Component GetComponent(Type t) {
			foreach (Component c in components) if (t.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() {
			List<T> list = new List<T>();
			foreach (Component c in components) if (c is T x && !c.destroyed) list.Add(x);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>(bool includeInactive = false) {
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool all, List<T> list) {
			if (!all && !go.activeInHierarchy) return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform c in go.tr.children) Collect(c.gameObject, all, list);
		}
		public T GetComponentInParent<T>() {
			for (Transform t = tr; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null && t.gameObject.activeInHierarchy) return c;
			}
			return default(T);
		}

		public void SendMessage(string method) { SendMessage(method, null); }
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null); }
		public void SendMessage(string method, object value) {
			bool found = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour mb && !c.destroyed) found |= Messages.Send(mb, method, value, value != null);
			if (!found) Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		public static GameObject Find(string name) {
			string[] path = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject go in Engine.SceneObjects()) {
				if (go.name != path[0] || !go.activeInHierarchy) continue;
				if (path.Length == 1) return go;
				Transform t = go.tr.Find(path[1]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
	}
}
