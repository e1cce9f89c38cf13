// Stand-in for the Unity engine's API, written for this project: camera, screen, renderers, particles, animation.
// Nothing is drawn; these keep their state and map coordinates.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Screen {
		/// <summary>
		/// Fixed at 960 by 540 here, unlike Unity, which reports the size of the actual window or
		/// display.
		/// </summary>
		public static int width { get { return 960; } }
		public static int height { get { return 540; } }
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main {
			// With no camera tagged MainCamera this falls back to the first enabled camera, unlike
			// Unity, which gives null.
			get { Camera[] all = allCameras; return Array.Find(all, c => c.tag == "MainCamera") ?? (all.Length > 0 ? all[0] : null); }
		}
		public static Camera[] allCameras {
			get {
				List<Camera> list = new List<Camera>();
				foreach (GameObject go in Engine.SceneObjects())
					foreach (Component c in go.components) if (c is Camera cam && cam.enabledNow) list.Add(cam);
				return list.ToArray();
			}
		}

		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public float aspect { get { Rect r = pixelRect; return r.height == 0 ? 1 : r.width / r.height; } }

		/// <summary>
		/// Treats the camera as orthographic and unrotated, with z as the plain depth difference,
		/// unlike Unity, which uses the camera's own projection and rotation.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 w) {
			Vector3 p = transform.position;
			return new Vector3((w.x - p.x) / (2 * orthographicSize * aspect) + 0.5f, (w.y - p.y) / (2 * orthographicSize) + 0.5f, w.z - p.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v) {
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w) {
			Vector3 v = WorldToViewportPoint(w);
			Rect r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) {
			Rect r = pixelRect;
			return ViewportToWorldPoint(new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z));
		}
	}

	public class Material : Object {
		public Color color = Color.white;
		public Vector2 mainTextureScale = Vector2.one;
		public Material(Material source) {
			if (source == null) return;
			name = source.name;
			color = source.color;
			mainTextureScale = source.mainTextureScale;
		}
	}

	public class Renderer : Component {
		Material shared;
		[NonSerialized] Material own;
		public bool enabled = true;
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public Material material {
			get { return own ?? (own = new Material(shared)); }
			set { shared = value; own = null; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer {
		public float time = 5;
	}

	public class ParticleSystem : Component {
		public Color startColor = Color.white;
		public float startRotation, startLifetime = 1, emissionRate = 10, duration = 1;
		public bool enableEmission = true, loop, playOnAwake = true;
		[NonSerialized] bool playing;
		[NonSerialized] float started, lastEmit = float.NegativeInfinity;

		public bool isPlaying { get { return playing; } }

		IEnumerable<ParticleSystem> Systems(bool withChildren) {
			return withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		}
		public void Play() { Play(true); }
		public void Play(bool withChildren) {
			foreach (ParticleSystem p in Systems(withChildren)) { p.playing = true; p.started = Time.time; }
		}
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) {
			foreach (ParticleSystem p in Systems(withChildren)) {
				if (p.playing && p.enableEmission) p.lastEmit = Time.time;
				p.playing = false;
			}
		}
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) {
			foreach (ParticleSystem p in Systems(withChildren)) p.lastEmit = float.NegativeInfinity;
		}
		public void Emit(int count) { if (count > 0) lastEmit = Time.time; }
		public bool IsAlive(bool withChildren) {
			foreach (ParticleSystem p in Systems(withChildren))
				if (p.playing || Time.time < p.lastEmit + p.startLifetime) return true;
			return false;
		}

		internal override void DoEnable() { if (playOnAwake) Play(false); }
		internal override void DoDisable() { Stop(false); Clear(false); }
		internal override void Tick() {
			if (!playing) return;
			if (enableEmission && emissionRate > 0) lastEmit = Time.time;
			if (!loop && Time.time - started >= duration) playing = false;
		}
	}

	public class Animation : Behaviour {
		/// <summary>
		/// Empty body, so nothing plays, unlike Unity, which starts the default clip.
		/// </summary>
		public void Play() { }
	}
}
