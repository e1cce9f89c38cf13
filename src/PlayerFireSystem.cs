/*
 * Aims and fires the player's weapon from touch input, using the weapon id stored in the account.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class PlayerFireSystem : BasePlayerFireSystem {
	public static Vector3 lastTouchPos;

	public override void OnAllPrepared () {
		base.OnAllPrepared ();
		Debug.Log (weapon.Stats);
	}

	protected override void UpdateDirection () {
		if (UIBlocker.blocked) {
			return;
		}
		bool isTouching = false;
		// The first accepted touch sets the direction and starts fire, and later touches are
		// ignored; with no accepted touch, fire stops, and nothing changes while UI is blocked.
		for (var i = 0; i < Input.touchCount; i++) {
			var worldTouchPosition = Util.GetWorldTouchPosition (i);
			if (!AcceptsTouch (worldTouchPosition)) {
				continue;
			}
			isTouching = true;
			SetDirection (Util.TruncZ (worldTouchPosition - transform.position).normalized);
			lastTouchPos = worldTouchPosition;
			StartFire ();
			break;
		}
		if (!isTouching) {
			StopFire ();
		}
	}

	protected virtual bool AcceptsTouch (Vector3 touchPosition) {
		return true;
	}

	protected override Weapon GetWeapon () {
		return Skills.Get (AccountState.WeaponId) as Weapon;
	}
}
