/*
 * A single shared popup. Show fills in the caption and text, stores the callback and opens the
 * window. OnOkClick closes it and runs the stored callback.
 */
using UnityEngine;

/// <summary>
/// One-button message popup; onOk runs when it closes.
/// </summary>
public class UIAlert : MonoBehaviour {
	static UIAlert instance;

	// set from editor
	public GameObject window;
	public UILabel caption;
	public UILabel text;

	UIAlertButton onOk;

	void Awake() {
		instance = this;
	}

	public static void Show(string caption, string text, UIAlertButton onOk = null) {
		instance.caption.text = caption;
		instance.text.text = text;
		instance.onOk = onOk;
		instance.window.SetActive(true);
	}

	public static void ShowFormat(string caption, string format, params object[] args) {
		Show(caption, string.Format(format, args));
	}

	public static void ShowFormat(string caption, UIAlertButton onOk, string format, params object[] args) {
		Show(caption, string.Format(format, args), onOk);
	}

	public void OnOkClick() {
		window.SetActive(false);
		// The callback is cleared before it runs. A callback that calls Show again, as the daily
		// quest notice does, then keeps its new callback.
		UIAlertButton action = onOk;
		onOk = null;
		if (action != null) {
			action();
		}
	}
}
