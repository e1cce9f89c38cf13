using UnityEngine;

/// <summary>
/// Placeholder widgets for the scene builders: NGUI objects with no art.
/// </summary>
public static class Ui {
	public static UILabel Label(string name, Transform parent, string text = "") {
		var label = Host.Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	public static UISprite Sprite(string name, Transform parent) {
		return Host.Add<UISprite>(name, parent);
	}

	/// <summary>
	/// A number label that counts (UICountLabel drives the UILabel beside it).
	/// </summary>
	public static UICountLabel Count(string name, Transform parent) {
		return Label(name, parent).gameObject.AddComponent<UICountLabel>();
	}

	/// <summary>
	/// A tween that waits to be played, as scene tweens do.
	/// </summary>
	public static T Tween<T>(GameObject go) where T : UITweener {
		var tween = go.AddComponent<T>();
		tween.enabled = false;
		return tween;
	}

	public static T Off<T>(T component) where T : Component {
		component.gameObject.SetActive(false);
		return component;
	}

	public static GameObject Off(GameObject go) {
		go.SetActive(false);
		return go;
	}

	public static Camera Camera(string name, Transform parent) {
		var camera = Host.Add<Camera>(name, parent);
		camera.transform.localPosition = new Vector3(0, 0, -100);
		camera.orthographicSize = 270;
		return camera;
	}
}
