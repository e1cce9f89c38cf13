// Stand-in for the Unity engine's API, written for this project: components and behaviours.
namespace UnityEngine {
	public class Component : Object {
		internal GameObject go;
		internal bool awoken, enabledNow;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

		// Engine hooks: whether the component counts as enabled, and what it does on each lifecycle step.
		internal virtual bool IsEnabled { get { return true; } }
		internal virtual void DoAwake() { }
		internal virtual void DoEnable() { }
		internal virtual void DoDisable() { }
		internal virtual void DoDestroy() { }
		internal virtual void Tick() { }
	}

	public class Behaviour : Component {
		internal bool on = true;
		public bool enabled {
			get { return on; }
			set { if (on == value) return; on = value; Engine.SyncComponent(this); }
		}
		internal override bool IsEnabled { get { return on; } }
	}
}
