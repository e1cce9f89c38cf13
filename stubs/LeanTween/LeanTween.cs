// Stand-in for the tweening library's static API, written for this project. Tweens run on a
// hidden runner object in scaled time; several tweens on one object run side by side.
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Only these six ease types exist here, a small part of the library's set.
/// </summary>
public enum LeanTweenType { linear, easeInQuad, easeOutQuad, easeOutCubic, easeOutQuart, easeOutCirc }

public static class LeanTween {
	class Runner : MonoBehaviour {
		public List<LTDescr> tweens = new List<LTDescr>();

		void Update() {
			foreach (LTDescr d in tweens.ToArray()) {
				d.Step(Time.deltaTime);
			}
			tweens.RemoveAll(d => d.done);
		}
	}

	static Runner runner;

	public static LTDescr move(GameObject go, Vector3 to, float time) {
		return Add(go, LTDescr.Move, to, time);
	}

	// A 4-point bezier, in the order start, end control, start control, end.
	public static LTDescr move(GameObject go, Vector3[] path, float time) {
		LTDescr d = Add(go, LTDescr.Move, path[3], time);
		d.path = path;
		return d;
	}

	public static LTDescr moveX(GameObject go, float x, float time) {
		return Add(go, LTDescr.MoveX, new Vector3(x, 0f), time);
	}

	public static LTDescr moveY(GameObject go, float y, float time) {
		return Add(go, LTDescr.MoveY, new Vector3(0f, y), time);
	}

	public static LTDescr moveLocalX(GameObject go, float x, float time) {
		return Add(go, LTDescr.LocalX, new Vector3(x, 0f), time);
	}

	public static LTDescr scale(GameObject go, Vector3 to, float time) {
		return Add(go, LTDescr.Scale, to, time);
	}

	public static void cancel(GameObject go) {
		if (runner == null) return;
		foreach (LTDescr d in runner.tweens) {
			if (d.go == go) d.done = true;
		}
	}

	static LTDescr Add(GameObject go, int kind, Vector3 to, float time) {
		if (runner == null) {
			GameObject host = new GameObject("LeanTween");
			Object.DontDestroyOnLoad(host);
			runner = host.AddComponent<Runner>();
		}
		LTDescr d = new LTDescr(go, kind, to, time);
		runner.tweens.Add(d);
		return d;
	}
}

public class LTDescr {
	internal const int Move = 0, MoveX = 1, MoveY = 2, LocalX = 3, Scale = 4;
	internal GameObject go;
	internal Vector3[] path;
	internal bool done;
	Transform target;
	int kind;
	Vector3 from, to;
	float time, delay, passed;
	bool started;
	LeanTweenType ease = LeanTweenType.linear;
	System.Action onComplete;

	internal LTDescr(GameObject go, int kind, Vector3 to, float time) {
		this.go = go;
		target = go.transform;
		this.kind = kind;
		this.to = to;
		this.time = time;
	}

	public LTDescr setEase(LeanTweenType type) {
		ease = type;
		return this;
	}

	public LTDescr setDelay(float delay) {
		this.delay = delay;
		return this;
	}

	public LTDescr setOnComplete(System.Action onComplete) {
		this.onComplete = onComplete;
		return this;
	}

	// The start value is taken when the delay is over.
	internal void Step(float dt) {
		if (done) return;
		if (target == null) {
			done = true;
			return;
		}
		passed += dt;
		if (passed < delay) return;
		if (!started) {
			started = true;
			from = kind == Scale ? target.localScale : kind == LocalX ? target.localPosition : target.position;
		}
		float r = time > 0f ? Mathf.Clamp01((passed - delay) / time) : 1f;
		Apply(Ease(r));
		if (r < 1f) return;
		done = true;
		if (onComplete != null) onComplete();
	}

	void Apply(float e) {
		Vector3 v = from + (to - from) * e;
		if (path != null) {
			float s = 1f - e;
			// The curve is sampled directly at the eased ratio, so speed varies along it, unlike
			// the library's bezier paths, which move at an even pace by arc length.
			v = path[0] * (s * s * s) + path[2] * (3f * s * s * e) + path[1] * (3f * s * e * e) + path[3] * (e * e * e);
		}
		if (kind == Scale) {
			target.localScale = v;
			return;
		}
		Vector3 p = kind == LocalX ? target.localPosition : target.position;
		if (kind == Move) p = v;
		else if (kind == MoveY) p.y = v.y;
		else p.x = v.x;
		if (kind == LocalX) target.localPosition = p;
		else target.position = p;
	}

	float Ease(float r) {
		float s = 1f - r;
		switch (ease) {
			case LeanTweenType.easeInQuad: return r * r;
			case LeanTweenType.easeOutQuad: return 1f - s * s;
			case LeanTweenType.easeOutCubic: return 1f - s * s * s;
			case LeanTweenType.easeOutQuart: return 1f - s * s * s * s;
			case LeanTweenType.easeOutCirc: return Mathf.Sqrt(1f - s * s);
		}
		return r;
	}
}
