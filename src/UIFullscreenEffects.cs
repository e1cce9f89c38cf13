using UnityEngine;

/// <summary>
/// Screen overlays: the hit flash (its egg variant) and the splatter.
/// </summary>
public class UIFullscreenEffects : MonoBehaviour {
	static UIFullscreenEffects instance;

	// set from editor
	public UITweener damageFlash;
	public UITweener eggFlash;
	public UITweener splat;

	void Awake() {
		instance = this;
	}

	public static void BaseDamage(bool isEggDamage) {
		Show(isEggDamage ? instance.eggFlash : instance.damageFlash, true);
	}

	public static void Splat(bool show) {
		Show(instance.splat, show);
	}

	public static void HideAll() {
		Show(instance.damageFlash, false);
		Show(instance.eggFlash, false);
		Show(instance.splat, false);
	}

	static void Show(UITweener overlay, bool show) {
		overlay.gameObject.SetActive(show);
		if (show) {
			Util.RestartTween(overlay);
		}
	}
}
