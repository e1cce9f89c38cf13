// Stand-in for the Unity engine's API, written for this project: the transform hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable {
		internal List<Transform> children = new List<Transform>();
		Transform par;
		Vector3 pos, scale = Vector3.one;
		Quaternion rot = Quaternion.identity;

		public Vector3 localPosition { get { return pos; } set { pos = value; } }
		public Quaternion localRotation { get { return rot; } set { rot = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }

		public Vector3 position {
			get { return (object)par == null ? pos : par.TransformPoint(pos); }
			set { pos = (object)par == null ? value : par.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return (object)par == null ? rot : par.rotation * rot; }
			set { rot = (object)par == null ? value : Quaternion.Inverse(par.rotation) * value; }
		}
		/// <summary>
		/// This is read-only in this stub, while Unity also lets eulerAngles be set.
		/// </summary>
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 lossyScale { get { return (object)par == null ? scale : Vector3.Scale(par.lossyScale, scale); } }

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 q = pos + rot * Vector3.Scale(scale, p);
			return (object)par == null ? q : par.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 q = Quaternion.Inverse(rot) * (((object)par == null ? p : par.InverseTransformPoint(p)) - pos);
			return new Vector3(Div(q.x, scale.x), Div(q.y, scale.y), Div(q.z, scale.z));
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Matrix4x4 worldToLocalMatrix {
			get {
				Vector3 inv = new Vector3(Div(1, scale.x), Div(1, scale.y), Div(1, scale.z));
				Matrix4x4 m = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, inv) * Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(rot), Vector3.one)
					* Matrix4x4.TRS(-pos, Quaternion.identity, Vector3.one);
				return (object)par == null ? m : m * par.worldToLocalMatrix;
			}
		}

		public Transform parent { get { return par; } set { SetParent(value, true); } }
		public void SetParent(Transform p, bool worldPositionStays) {
			if (Alive(p) && p.IsChildOf(this)) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			if ((object)par != null) par.children.Remove(this);
			par = p;
			if ((object)p != null) p.children.Add(this);
			if (worldPositionStays) {
				position = wp;
				rotation = wr;
				Vector3 ps = (object)p == null ? Vector3.one : p.lossyScale;
				scale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			Engine.Sync(gameObject);
		}
		internal void Attach(Transform p) { par = p; p.children.Add(this); }
		public Transform root { get { Transform t = this; while ((object)t.par != null) t = t.par; return t; } }
		public bool IsChildOf(Transform p) { for (Transform t = this; (object)t != null; t = t.par) if ((object)t == (object)p) return true; return false; }

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		public Transform Find(string path) {
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public void Translate(Vector3 v, Space space) { position += space == Space.Self ? rotation * v : v; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(float x, float y, float z, Space space) { Translate(new Vector3(x, y, z), space); }
		public void Rotate(Vector3 euler, Space space) {
			if (space == Space.Self) rot = rot * Quaternion.Euler(euler);
			else rotation = Quaternion.Euler(euler) * rotation;
		}
	}
}
