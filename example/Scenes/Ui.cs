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
		return Label(name, parent, "0").gameObject.AddComponent<UICountLabel>();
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

	static GameObject package;

	/// <summary>
	/// The resource shop: a window that slides in with a package per BuyPackage in a grid.
	/// </summary>
	public static UIPackageList Resources(Transform parent) {
		if (package == null) {
			var p = Prefabs.Prefab<UIPackage>("Package");
			p.caption = Label("Caption", p.transform);
			p.amount = Label("Amount", p.transform);
			p.price = Label("Price", p.transform);
			package = p.gameObject;
		}
		var list = Host.Add<UIPackageList>("ResourceShop", parent);
		list.packagePrefab = package;
		list.resourceObject = Off(Host.Obj("ResourceWindow", list.transform));
		list.grid = Host.Add<UICenteredGrid>("Grid", list.resourceObject.transform);
		list.appearTween = Tween<TweenPosition>(list.resourceObject);
		list.appearTween.from = new Vector3(0, -540, 0);
		Button.Make("Close", list.resourceObject.transform, list.OnCloseClick);
		return list;
	}

	public static Camera Camera(string name, Transform parent) {
		var camera = Host.Add<Camera>(name, parent);
		camera.transform.localPosition = new Vector3(0, 0, -100);
		camera.orthographicSize = 270;
		return camera;
	}
}
