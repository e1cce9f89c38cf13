// Stand-in for the UI library's tweeners, written for this project: linear, in unscaled time.
// A tweener runs while it is enabled (so it plays when its object is activated) and turns
// itself off at its end.
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public float duration = 1f;
	public float delay;
	float tweenFactor;
	float direction = 1f;
	float wait;

	void Start() {
		wait = delay;
	}

	void Update() {
		float dt = Time.unscaledDeltaTime;
		if (wait > 0f) {
			wait -= dt;
			return;
		}
		tweenFactor = Mathf.Clamp01(tweenFactor + (duration > 0f ? dt / duration : 1f) * direction);
		OnUpdate(tweenFactor);
		if (tweenFactor == (direction > 0f ? 1f : 0f)) enabled = false;
	}

	public void Play(bool forward) {
		direction = forward ? 1f : -1f;
		enabled = true;
	}

	public void PlayForward() {
		Play(true);
	}

	public void PlayReverse() {
		Play(false);
	}

	public void Toggle() {
		Play(tweenFactor == 0f || direction < 0f);
	}

	public void ResetToBeginning() {
		wait = delay;
		tweenFactor = direction < 0f ? 1f : 0f;
		OnUpdate(tweenFactor);
	}

	protected abstract void OnUpdate(float factor);
}

// Tweens the alpha of the UIWidget on its object.
public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor) {
		UIWidget widget = GetComponent<UIWidget>();
		if (widget == null) return;
		Color c = widget.color;
		c.a = from + (to - from) * factor;
		widget.color = c;
	}
}

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) {
		transform.localPosition = from + (to - from) * factor;
	}
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor) {
		transform.localScale = from + (to - from) * factor;
	}
}
