// Stand-in for the UI library's toggle, written for this project. A toggle in a group (group != 0)
// turns the others of its group off; onChange runs with current set, for a toggle turning off too.
using UnityEngine;
using System.Collections.Generic;

public class UIToggle : MonoBehaviour {
	public static UIToggle current;
	static List<UIToggle> list = new List<UIToggle>();

	public int group;
	public bool startsActive;
	public List<System.Action> onChange = new List<System.Action>();
	bool state;

	public bool value {
		get { return started ? state : startsActive; }
		set { if (group == 0 || value || !started) Set(value); }
	}

	void OnEnable() {
		list.Add(this);
	}

	void OnDisable() {
		list.Remove(this);
	}

	// The starting state is applied, and announced, on Start.
	void Start() {
		state = !startsActive;
		Set(startsActive);
	}

	void OnClick() {
		value = !value;
	}

	void Set(bool on) {
		if (!started) {
			startsActive = on;
			return;
		}
		if (state == on) return;
		if (group != 0 && on) {
			foreach (UIToggle t in list.ToArray()) {
				if (t != this && t != null && t.group == group) t.Set(false);
			}
		}
		state = on;
		if (current != null) return;
		current = this;
		foreach (System.Action a in onChange.ToArray()) {
			a();
		}
		current = null;
	}
}
