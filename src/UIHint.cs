using System.Collections;
using UnityEngine;

/// <summary>
/// Plays a menu tutorial step by step: a talker's phrase, an optional fade and an arrow at the
/// object the step names. That object is lifted above the fade and a tap on it forwards the
/// click and moves on. The last step completes the tutorial.
/// </summary>
public class UIHint : MonoBehaviour {
	static UIHint instance;
	static readonly Vector3[] arrowShifts = { new Vector3(0, 60), new Vector3(80, 0), new Vector3(-80, 0) };
	static readonly float[] arrowAngles = { 0, -90, 90 };

	// set from editor
	public Transform attachPoint;
	public UITutorialRelease release;
	public GameObject fade;
	public GameObject talker;
	public UISprite talkerIcon;
	public UILabel talkerPhrase;
	public GameObject arrow;
	public UILabel arrowTip;

	TutorialBlock block;
	int step;

	void Awake() {
		instance = this;
		Hide();
	}

	public static bool IsActive { get { return instance != null && instance.block != null; } }

	public static void Show(TutorialBlock block) {
		instance.block = block;
		instance.step = -1;
		instance.NextStep();
	}

	public static void ReleaseHint() {
		if (IsActive) {
			instance.NextStep();
		}
	}

	/// <summary>
	/// A step without an object to tap ends with a tap on the hint itself.
	/// </summary>
	void OnClick() {
		if (IsActive && !arrow.activeSelf) {
			NextStep();
		}
	}

	void NextStep() {
		Hide();
		StopAllCoroutines();
		if (++step < block.steps.Count) {
			StartCoroutine(ShowStep(block.steps[step]));
			return;
		}
		block.Complete();
		block = null;
	}

	void Hide() {
		fade.SetActive(false);
		talker.SetActive(false);
		arrow.SetActive(false);
	}

	IEnumerator ShowStep(TutorialStep s) {
		// Waiting at least a frame lets the click that ended the last step take effect first.
		yield return new WaitForSeconds(s.delay);
		fade.SetActive(s.showFade);
		talker.SetActive(s.talker != Talker.None);
		talkerIcon.spriteName = s.talker.ToString();
		talkerPhrase.text = s.talkerPhrase;
		GameObject target = string.IsNullOrEmpty(s.objectPath) ? null : GameObject.Find(s.objectPath);
		if (target == null) {
			yield break;
		}
		arrow.SetActive(true);
		arrowTip.text = s.arrowTip;
		arrow.transform.position = target.transform.position;
		arrow.transform.localPosition += arrowShifts[(int)s.arrowPosition];
		arrow.transform.localRotation = Quaternion.Euler(0, 0, arrowAngles[(int)s.arrowPosition]);
		release.Highlight(target.transform, target, target.GetComponent<Collider2D>().bounds);
	}
}
