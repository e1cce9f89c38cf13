// Stand-in for the Unity engine's API, written for this project: 2D colliders, line casts and triggers.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Rigidbody2D : Component {
		public bool isKinematic;
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
		public Vector2 offset;

		public Rigidbody2D attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody2D>(); } }
		internal Vector2 Center { get { Vector3 s = transform.lossyScale; return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y); } }
		internal virtual Vector2 Extents { get { return Vector2.zero; } }
		internal virtual bool IsCircle { get { return false; } }
		public Bounds bounds { get { Vector2 e = Extents; return new Bounds(Center, new Vector3(e.x * 2, e.y * 2, 0)); } }
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = Vector2.one;
		/// <summary>
		/// Extents take no account of rotation, so this stub treats every box as axis-aligned in
		/// overlaps and line casts, unlike Unity, where a BoxCollider2D turns with its transform.
		/// </summary>
		internal override Vector2 Extents { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); } }
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;
		internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
		internal override Vector2 Extents { get { float r = WorldRadius; return new Vector2(r, r); } }
		internal override bool IsCircle { get { return true; } }
	}

	public struct RaycastHit2D {
		public Collider2D collider;
		public Vector2 point;
		public float distance;
		public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public static class Physics2D {
		public const int DefaultRaycastLayers = ~4;
		public const int AllLayers = ~0;
		internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		internal static List<Collider2D> Colliders(int mask) {
			List<Collider2D> list = new List<Collider2D>();
			foreach (GameObject go in Engine.objects)
				if ((mask & (1 << go.layer)) != 0 && go.Live)
					foreach (Component c in go.components)
						if (c is Collider2D col && col.enabledNow) list.Add(col);
			return list;
		}

		// Whether collider a overlaps the circle or box (half size e) at p; a zero e means the point p.
		internal static bool Overlap(Collider2D a, Vector2 p, Vector2 e, bool circle = false) {
			Vector2 c = a.Center, ae = a.Extents;
			if (a.IsCircle && circle) return (c - p).magnitude <= ae.x + e.x;
			if (a.IsCircle || circle) {
				Vector2 cc = a.IsCircle ? c : p, bc = a.IsCircle ? p : c, be = a.IsCircle ? e : ae;
				float r = a.IsCircle ? ae.x : e.x;
				Vector2 q = new Vector2(Mathf.Clamp(cc.x, bc.x - be.x, bc.x + be.x), Mathf.Clamp(cc.y, bc.y - be.y, bc.y + be.y));
				return (cc - q).magnitude <= r;
			}
			return Math.Abs(c.x - p.x) <= ae.x + e.x && Math.Abs(c.y - p.y) <= ae.y + e.y;
		}

		// Distance along a→b at which the segment enters the collider, or -1.
		static float Enter(Collider2D col, Vector2 a, Vector2 b) {
			Vector2 c = col.Center, e = col.Extents, d = b - a;
			if (Overlap(col, a, Vector2.zero)) return 0;
			float len = d.magnitude;
			if (len == 0) return -1;
			if (col.IsCircle) {
				Vector2 dir = d / len, m = a - c;
				float bq = Vector2.Dot(m, dir), cq = m.sqrMagnitude - e.x * e.x, disc = bq * bq - cq;
				if (disc < 0) return -1;
				float t = -bq - (float)Math.Sqrt(disc);
				return t >= 0 && t <= len ? t : -1;
			}
			float t0 = 0, t1 = 1;
			for (int i = 0; i < 2; i++) {
				float o = i == 0 ? a.x : a.y, v = i == 0 ? d.x : d.y, lo = (i == 0 ? c.x - e.x : c.y - e.y), hi = (i == 0 ? c.x + e.x : c.y + e.y);
				if (v == 0) { if (o < lo || o > hi) return -1; continue; }
				float ta = (lo - o) / v, tb = (hi - o) / v;
				t0 = Math.Max(t0, Math.Min(ta, tb));
				t1 = Math.Min(t1, Math.Max(ta, tb));
				if (t0 > t1) return -1;
			}
			return t0 * len;
		}

		static List<RaycastHit2D> Cast(Vector2 a, Vector2 b, int mask) {
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			float len = (b - a).magnitude;
			foreach (Collider2D col in Colliders(mask)) {
				float t = Enter(col, a, b);
				if (t < 0) continue;
				Vector2 p = len == 0 ? a : a + (b - a) * (t / len);
				hits.Add(new RaycastHit2D { collider = col, point = p, distance = t });
			}
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits;
		}

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers) {
			List<RaycastHit2D> hits = Cast(start, end, layerMask);
			return hits.Count > 0 ? hits[0] : new RaycastHit2D();
		}
		public static int LinecastNonAlloc(Vector2 start, Vector2 end, RaycastHit2D[] results, int layerMask = DefaultRaycastLayers) {
			List<RaycastHit2D> hits = Cast(start, end, layerMask);
			int n = Math.Min(hits.Count, results.Length);
			for (int i = 0; i < n; i++) results[i] = hits[i];
			return n;
		}

		// Trigger messages: a pair where at least one collider is a trigger, entering or leaving overlap.
		internal static void Step() {
			List<Collider2D> all = Colliders(AllLayers);
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					Collider2D a = all[i], b = all[j];
					// A pair counts here with no Rigidbody2D on either side, and colliders on
					// separate objects under one rigidbody still pair up; Unity needs a
					// Rigidbody2D on at least one collider for trigger messages and never pairs
					// colliders of the same body.
					if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(a, b.Center, b.Extents, b.IsCircle))
						now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
				}
			// Only enter and exit messages are sent, unlike Unity, which also sends
			// OnTriggerStay2D to pairs that stay overlapping.
			foreach (var p in contacts) if (!now.Contains(p)) Notify(p, "OnTriggerExit2D");
			foreach (var p in now) if (!contacts.Contains(p)) Notify(p, "OnTriggerEnter2D");
			contacts = now;
		}

		static void Notify((Collider2D a, Collider2D b) p, string message) {
			Tell(p.a, p.b, message);
			Tell(p.b, p.a, message);
		}
		// The collider's object hears it, and the object of its rigidbody if that is another one.
		static void Tell(Collider2D self, Collider2D other, string message) {
			Rigidbody2D rb = self.attachedRigidbody;
			foreach (GameObject go in new[] { self.gameObject, rb != null && rb.gameObject != self.gameObject ? rb.gameObject : null })
				if (go != null && go.Live)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour mb && !mb.destroyed) Messages.Send(mb, message, other, true);
		}
	}

	public struct LayerMask {
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Enemy", "Highlight", "Player", "Bullet", "", "EnemyBullet" };
		public static int NameToLayer(string name) { return string.IsNullOrEmpty(name) ? -1 : Array.IndexOf(names, name); }
	}
}
