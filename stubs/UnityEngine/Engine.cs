// Stand-in for the Unity engine's API, written for this project: the frame loop and object lifecycle.
// Engine itself is not Unity API: the host and the tests drive the world through it.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Engine {
		public const float FrameTime = 1f / 30f;
		public static System.Action<string> onLog = Console.WriteLine;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static List<string> sceneNames = new List<string>();
		static Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
		static List<Component> pending = new List<Component>();
		static List<(Object obj, float due)> timed = new List<(Object, float)>();
		static List<Object> doomed = new List<Object>();
		static int building;
		static bool inFrame;
		static string levelToLoad;
		static AsyncOperation asyncLoad;
		static string asyncLevel;

		public static void Reset() {
			foreach (GameObject go in SceneObjects()) if ((object)go.transform.parent == null) DestroyNow(go);
			Coroutines.list.Clear();
			Invokes.list.Clear();
			pending.Clear();
			timed.Clear();
			doomed.Clear();
			building = 0;
			inFrame = false;
			levelToLoad = asyncLevel = null;
			asyncLoad = null;
			Time.Reset();
			Input.Clear();
			Physics2D.contacts.Clear();
			Application.loadedLevelName = "";
			Application.loadedLevel = -1;
		}

		public static void Step() {
			inFrame = true;
			Time.Advance(FrameTime);
			RunStarts();
			// FixedUpdate and the physics step run at most once per frame here, and only when time
			// moved on. Unity runs them on their own fixed timestep, which can mean none or
			// several in one frame.
			if (Time.deltaTime > 0) {
				Send("FixedUpdate");
				Physics2D.Step();
			}
			Send("Update");
			Invokes.Run();
			Coroutines.Run(false);
			Send("LateUpdate");
			Coroutines.Run(true);
			foreach (GameObject go in objects.ToArray())
				if (go.Live) foreach (Component c in go.components.ToArray()) if (!c.destroyed) c.Tick();
			EndOfFrame();
			inFrame = false;
		}

		public static void Run(float seconds) {
			for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Step();
		}

		public static void RegisterScene(string name, System.Action build) {
			if (!scenes.ContainsKey(name)) sceneNames.Add(name);
			scenes[name] = build;
		}

		public static void RegisterResource(string path, Object asset) { resources[path] = asset; }

		public static GameObject Prefab(string name) {
			GameObject go = new GameObject(name);
			go.asset = true;
			return go;
		}

		// Runs build with Awake/OnEnable of what it adds held back until it returns, as a scene load does.
		public static void Build(System.Action build) {
			building++;
			try { build(); } finally { building--; }
			if (building > 0) return;
			List<Component> list = pending;
			pending = new List<Component>();
			foreach (Component c in list)
				if (!c.destroyed && !c.awoken && c.go.Live) { c.awoken = true; c.DoAwake(); }
			foreach (Component c in list) SyncComponent(c);
		}

		internal static List<GameObject> SceneObjects() { return objects.FindAll(go => !go.destroyed && !go.IsAsset); }

		static void ForEachScript(Action<MonoBehaviour> action) {
			foreach (GameObject go in objects.ToArray())
				if (go.Live)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour mb && !mb.destroyed) action(mb);
		}

		static void Send(string message) {
			ForEachScript(mb => { if (mb.started && mb.enabledNow) Messages.Send(mb, message); });
		}

		static void RunStarts() {
			for (bool again = true; again;) {
				again = false;
				ForEachScript(mb => {
					if (mb.started || !mb.enabledNow) return;
					mb.started = again = true;
					Messages.Send(mb, "Start");
				});
			}
		}

		// Brings every component of go's tree in line with its active/enabled state.
		internal static void Sync(GameObject go) {
			foreach (Component c in go.components.ToArray()) SyncComponent(c);
			foreach (Transform t in go.transform.children.ToArray()) Sync(t.gameObject);
		}

		internal static void SyncComponent(Component c) {
			if (c.destroyed) return;
			bool live = c.go.Live;
			if (live && !c.awoken) {
				if (building > 0) { if (!pending.Contains(c)) pending.Add(c); return; }
				c.awoken = true;
				c.DoAwake();
				if (c.destroyed) return;
				live = c.go.Live;
			}
			bool on = live && c.awoken && c.IsEnabled;
			if (on && !c.enabledNow) { c.enabledNow = true; c.DoEnable(); }
			else if (!on && c.enabledNow) { c.enabledNow = false; c.DoDisable(); }
			if (!live && c is MonoBehaviour mb) Coroutines.Stop(x => x.owner == mb);
		}

		internal static void QueueDestroy(Object obj, float t) {
			if (t > 0) timed.Add((obj, Time.time + t));
			else doomed.Add(obj);
		}

		internal static void DestroyNow(Object obj) {
			if (!Object.Alive(obj)) return;
			if (obj is GameObject go) {
				Transform parent = go.transform.parent;
				DestroyTree(go);
				if ((object)parent != null) parent.children.Remove(go.transform);
			} else if (obj is Transform) {
				Debug.LogError("Destroying the transform component is not permitted.");
			} else if (obj is Component c) {
				Kill(c);
				c.go.components.Remove(c);
			} else obj.destroyed = true;
		}

		static void DestroyTree(GameObject go) {
			foreach (Component c in go.components.ToArray()) Kill(c);
			foreach (Transform t in go.transform.children.ToArray()) DestroyTree(t.gameObject);
			go.destroyed = true;
			objects.Remove(go);
		}

		static void Kill(Component c) {
			if (c.destroyed) return;
			if (c.enabledNow) { c.enabledNow = false; c.DoDisable(); }
			if (c.awoken) c.DoDestroy();
			c.destroyed = true;
			if (c is MonoBehaviour mb) {
				Coroutines.Stop(x => x.owner == mb);
				Invokes.list.RemoveAll(i => i.owner == mb);
			}
		}

		static void EndOfFrame() {
			var due = timed.FindAll(d => d.due <= Time.time);
			timed.RemoveAll(d => d.due <= Time.time);
			foreach (var d in due) DestroyNow(d.obj);
			while (doomed.Count > 0) {
				Object[] list = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			if (levelToLoad != null) {
				string name = levelToLoad;
				levelToLoad = null;
				DoLoad(name);
			}
			if (asyncLoad != null && Time.frameCount > asyncLoad.frame) {
				AsyncOperation op = asyncLoad;
				asyncLoad = null;
				DoLoad(asyncLevel);
				op.progress = 1;
				op.isDone = true;
			}
		}

		internal static void LoadLevel(string name) {
			if (inFrame) levelToLoad = name;
			else DoLoad(name);
		}

		internal static AsyncOperation LoadLevelAsync(string name) {
			asyncLevel = name;
			return asyncLoad = new AsyncOperation { frame = Time.frameCount };
		}

		static void DoLoad(string name) {
			if (!scenes.TryGetValue(name, out System.Action build)) {
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in SceneObjects())
				if ((object)go.transform.parent == null && !go.keep) DestroyNow(go);
			Application.loadedLevelName = name;
			Application.loadedLevel = sceneNames.IndexOf(name);
			Build(build);
			ForEachScript(mb => Messages.Send(mb, "OnLevelWasLoaded", Application.loadedLevel, true));
		}
	}
}
