// Stand-in for the UI library's helper functions, written for this project.
using UnityEngine;

public static class NGUITools {
	public static GameObject AddChild(GameObject parent, GameObject prefab) {
		GameObject go = Object.Instantiate(prefab);
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}

	public static void SetLayer(GameObject go, int layer) {
		go.layer = layer;
		foreach (Transform child in go.transform) {
			SetLayer(child.gameObject, layer);
		}
	}

	/// <summary>
	/// Empty here, unlike NGUI, which notifies the widgets below go.
	/// </summary>
	public static void MarkParentAsChanged(GameObject go) {
	}

	public static T[] FindActive<T>() where T : Component {
		return Object.FindObjectsOfType<T>();
	}

	// Both ends are included.
	public static int RandomRange(int min, int max) {
		return Random.Range(min, max + 1);
	}
}
