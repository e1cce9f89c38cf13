using UnityEngine;

/// <summary>
/// Casts the power in its slot when pressed: mana is paid first, then a fresh effect is
/// triggered. Drag-and-drop effects refund the mana on cancel and never call back, so the
/// cooldown starts in the callback. Works in slow motion and while the UI is blocked.
/// </summary>
public class UIPowerButton : MonoBehaviour {

	// set from editor
	public int slot;
	public UISprite icon;
	public float cooldown = 1f;

	Power power;
	float readyTime;

	void Start() {
		string id = AccountState.GetPower(slot);
		if (id == null || AccountState.IsLocked(slot)) {
			gameObject.SetActive(false);
			return;
		}
		power = Skills.Get(id) as Power;
	}

	void Update() {
		SetIcon(icon, power.id, IsReady && Base.HasMana(power.ManaCost));
	}

	bool IsReady { get { return Time.time >= readyTime; } }

	/// <summary>
	/// The sprite is named by the id; an unusable one is greyed.
	/// </summary>
	public static void SetIcon(UISprite icon, string id, bool usable) {
		icon.spriteName = id;
		icon.color = usable ? Color.white : Util.RGB(100, 100, 100);
	}

	public void Reset() {
		readyTime = 0;
	}

	void OnPress(bool pressed) {
		if (!pressed) {
			return;
		}
		if (!IsReady || !Base.UseMana(power.ManaCost)) {
			AudioManager.PlayNotReadySound();
			return;
		}
		GameObject effect = (GameObject)Instantiate(power.EffectPrefab);
		effect.GetComponent<PowerEffect>().Trigger(power, OnPowerTriggered);
	}

	void OnPowerTriggered(Power power) {
		readyTime = Time.time + cooldown;
		Analytics.Event("Usage:Powers", BaseGameManager.level.EventPrefix, power.id, power.Level);
	}
}
