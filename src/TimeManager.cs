using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Time scale is the base speed times the latest change still in force. Each ChangeTime or
/// ChangeTimeSlowly adds a change and each ResetTime drops the latest one.
/// </summary>
public static class TimeManager {
	class Change {
		public float scale;
	}

	static float baseTime = 1f;
	static bool paused;
	static List<Change> changes = new List<Change>();

	public static bool IsPaused { get { return paused; } }

	static float Scale { get { return changes.Count == 0 ? 1f : changes[changes.Count - 1].scale; } }

	static void Apply() {
		Time.timeScale = paused ? 0f : baseTime * Scale;
	}

	static Change Add(float scale) {
		Change change = new Change();
		change.scale = scale;
		changes.Add(change);
		Apply();
		return change;
	}

	public static void ChangeTime(float scale) {
		Add(scale);
	}

	/// <summary>
	/// Ramps from the current scale in real time, so it also runs when time is nearly stopped.
	/// </summary>
	public static IEnumerator ChangeTimeSlowly(float scale, float duration) {
		float from = Scale;
		float start = Time.realtimeSinceStartup;
		Change change = Add(from);
		for (float t = 0; t < 1; ) {
			yield return null;
			// A reset during the ramp ends it.
			if (!changes.Contains(change)) yield break;
			t = (Time.realtimeSinceStartup - start) / duration;
			change.scale = Mathf.Lerp(from, scale, t);
			Apply();
		}
	}

	public static void ResetTime() {
		if (changes.Count > 0) {
			changes.RemoveAt(changes.Count - 1);
		}
		Apply();
	}

	public static void ClearTime(float baseTime) {
		TimeManager.baseTime = baseTime;
		paused = false;
		changes.Clear();
		Apply();
	}

	/// <summary>
	/// Unpausing restores the scale in force, not 1.
	/// </summary>
	public static void GlobalPause(bool pause) {
		paused = pause;
		Apply();
	}

	public static void SetBaseTime(float t) {
		baseTime = t;
		Apply();
	}
}
