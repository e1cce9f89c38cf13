using UnityEngine;

/// <summary>
/// A scene button: what NGUI's button does with the On Click handler wired in the scene file.
/// </summary>
public class Button : MonoBehaviour {
	public System.Action onClick;

	void OnClick() {
		onClick();
	}

	public static Button Make(string name, Transform parent, System.Action onClick) {
		var button = Host.Add<Button>(name, parent);
		button.onClick = onClick;
		return button;
	}
}
