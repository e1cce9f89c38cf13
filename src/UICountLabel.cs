using UnityEngine;

/// <summary>
/// Shows a number on the label beside it, counting up (or down) to each new value in real time.
/// </summary>
public class UICountLabel : MonoBehaviour {
	public float duration = 1f;

	UILabel label;
	bool counting = true;
	int shown;
	int from;
	int target;
	float startTime;

	void Awake() {
		label = GetComponent<UILabel>();
	}

	public int Count {
		set {
			from = shown;
			target = value;
			startTime = Time.realtimeSinceStartup;
			if (!counting) {
				Show(value);
			}
		}
	}

	public int DirectCount {
		set {
			target = value;
			Show(value);
		}
	}

	/// <summary>
	/// Off jumps to the final value and shows later values at once.
	/// </summary>
	public bool CountingEnabled {
		set {
			counting = value;
			if (!value) {
				Show(target);
			}
		}
	}

	void Update() {
		if (shown != target) {
			Show(Mathf.RoundToInt(Mathf.Lerp(from, target, (Time.realtimeSinceStartup - startTime) / duration)));
		}
	}

	void Show(int value) {
		shown = value;
		label.text = value.ToString();
	}
}
