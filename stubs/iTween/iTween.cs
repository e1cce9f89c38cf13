// Stand-in for the path tweening library, written for this project: each tween is a component
// on its object, run in scaled time. Paths are followed as straight segments at even speed;
// "axis" keeps the move to the named axes; orienting to the path is not done.
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeOutBack }

	const int MoveToKind = 0, MoveByKind = 1, RotateByKind = 2;
	static List<iTween> all = new List<iTween>();
	Hashtable args;
	int kind;
	Vector3[] path;
	Vector3 amount;
	float length, time, passed, done;
	Space space;

	public static Hashtable Hash(params object[] pairs) {
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < pairs.Length; i += 2) {
			h[pairs[i]] = pairs[i + 1];
		}
		return h;
	}

	// Along "path" (Vector3[]) from its first point, as the callers' "movetopath" false asks.
	public static void MoveTo(GameObject go, Hashtable args) {
		Vector3[] p = (Vector3[])args["path"];
		float len = 0f;
		for (int i = 1; i < p.Length; i++) {
			len += Vector3.Distance(p[i - 1], p[i]);
		}
		Launch(go, args, MoveToKind, len).path = p;
	}

	// "x", "y", "z" in world units.
	public static void MoveBy(GameObject go, Hashtable args) {
		Launch(go, args, MoveByKind, 0f);
	}

	// "x", "y", "z" in full turns.
	public static void RotateBy(GameObject go, Hashtable args) {
		Launch(go, args, RotateByKind, 0f);
	}

	public static void Pause(GameObject go) {
		foreach (iTween t in On(go)) t.enabled = false;
	}

	public static void Resume(GameObject go) {
		foreach (iTween t in On(go)) t.enabled = true;
	}

	public static void Stop(GameObject go) {
		foreach (iTween t in On(go)) t.Kill();
	}

	static List<iTween> On(GameObject go) {
		all.RemoveAll(t => t == null);
		return all.FindAll(t => t.gameObject == go);
	}

	// A new tween replaces a running one of the same kind on the object.
	static iTween Launch(GameObject go, Hashtable args, int kind, float length) {
		foreach (iTween old in On(go)) {
			if (old.kind == kind) old.Kill();
		}
		iTween t = go.AddComponent<iTween>();
		all.Add(t);
		t.args = args;
		t.kind = kind;
		t.amount = new Vector3(Get(args, "x"), Get(args, "y"), Get(args, "z"));
		t.length = kind == MoveToKind ? length : t.amount.magnitude;
		t.time = args.Contains("time") ? Get(args, "time") : t.length / Get(args, "speed");
		t.space = args["space"] is Space ? (Space)args["space"] : Space.Self;
		return t;
	}

	static float Get(Hashtable args, string key) {
		return args.Contains(key) ? System.Convert.ToSingle(args[key]) : 0f;
	}

	void Kill() {
		all.Remove(this);
		enabled = false;
		Destroy(this);
	}

	void Update() {
		passed += Time.deltaTime;
		float r = time > 0f ? Mathf.Clamp01(passed / time) : 1f;
		float e = Ease(r);
		Vector3 d = amount * (e - done);
		done = e;
		if (kind == MoveToKind) Place(e * length);
		else if (kind == MoveByKind) transform.Translate(d.x, d.y, d.z, space);
		else transform.Rotate(d * 360f, space);
		if (r < 1f) return;
		Kill();
		System.Delegate complete = args["oncomplete"] as System.Delegate;
		if (complete != null) complete.DynamicInvoke();
	}

	void Place(float distance) {
		Vector3 p = path[path.Length - 1];
		for (int i = 1; i < path.Length; i++) {
			float s = Vector3.Distance(path[i - 1], path[i]);
			if (distance <= s) {
				p = path[i - 1] + (path[i] - path[i - 1]) * (s > 0f ? distance / s : 1f);
				break;
			}
			distance -= s;
		}
		string axis = args["axis"] as string;
		if (axis != null) {
			Vector3 c = transform.position;
			if (!axis.Contains("x")) p.x = c.x;
			if (!axis.Contains("y")) p.y = c.y;
			if (!axis.Contains("z")) p.z = c.z;
		}
		transform.position = p;
	}

	float Ease(float r) {
		if (!EaseType.easeOutBack.Equals(args["easetype"])) return r;
		r -= 1f;
		return r * r * (2.70158f * r + 1.70158f) + 1f;
	}
}
