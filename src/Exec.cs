using System.Collections;
using UnityEngine;

/// <summary>
/// Runs delayed and stepped actions on a hidden object that survives scene loads; scene changes
/// call StopAll. Delays and steps follow scaled time.
/// </summary>
public class Exec : MonoBehaviour {
	static Exec runner;

	static Exec Runner {
		get {
			if (runner == null) {
				GameObject go = new GameObject("Exec");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<Exec>();
			}
			return runner;
		}
	}

	public static void Do(float delay, Action action) {
		Runner.StartCoroutine(DoLater(delay, action));
	}

	/// <summary>
	/// Calls step with t going from 0 to 1 over duration, ending with exactly 1, then onDone.
	/// </summary>
	public static void DoParam(float delay, float duration, ParameterAction step, Action onDone = null) {
		Runner.StartCoroutine(DoSteps(delay, duration, step, onDone));
	}

	public static void StopAll() {
		if (runner != null) {
			runner.StopAllCoroutines();
		}
	}

	static IEnumerator DoLater(float delay, Action action) {
		yield return new WaitForSeconds(delay);
		action();
	}

	static IEnumerator DoSteps(float delay, float duration, ParameterAction step, Action onDone) {
		if (delay > 0) {
			yield return new WaitForSeconds(delay);
		}
		for (float time = 0; time < duration; time += Time.deltaTime) {
			step(time / duration);
			yield return null;
		}
		step(1f);
		if (onDone != null) {
			onDone();
		}
	}
}
