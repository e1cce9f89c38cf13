/*
 * Turns each player shot into a two-barrel burst. OneShot only plays the double_shot animation,
 * and its UpperShot and LowerShot events each fire a real bullet shifted by ±canonWidth across the
 * aim.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using SmoothMoves;
using UnityEngine;

public class MovementFireSystem : PlayerFireSystem {
	/** Offset by the Perpendicular component of the given vector. */
	public float canonWidth = 10;
	float verticalBulletOffset;

	public override void Prepare () {
		base.Prepare ();
		boneAnimation.RegisterUserTriggerDelegate (OnAnimationEvent);
		boneAnimation ["double_shot"].time = GetBulletInterval();
	}

	protected override float GetBulletInterval () {
		// Doubled because one animation cycle fires two bullets; Prepare sets the clip time to
		// this value.
		return base.GetBulletInterval () * 2;
	}

	protected override Weapon GetWeapon () {
		return Skills.Get ("blaster") as Weapon;
	}

	protected override bool AcceptsTouch (Vector3 touchPosition) {
		// Ignores touches that are left of the base root or less than 100 units to its right.
		return touchPosition.x > Base.Root.position.x + 100;
	}

	public override void OneShot () {
		boneAnimation.Play ("double_shot");
	}

	protected override Vector3 GetCanonOffset () {
		return base.GetCanonOffset () + new Vector3 (0, verticalBulletOffset, 0);
	}

	void OnAnimationEvent (UserTriggerEvent triggerEvent) {
		switch (triggerEvent.tag) {
		case "UpperShot":
			verticalBulletOffset = canonWidth;
			break;
		case "LowerShot":
			verticalBulletOffset = -canonWidth;
			break;
		}
		base.OneShot ();
	}
    public void ForwardDirection(){
        SetDirection(new Vector3(1, 0, 0));
    }
}
