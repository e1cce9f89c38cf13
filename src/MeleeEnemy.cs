using UnityEngine;

/// <summary>
/// Walks to the ship and bites it on its attack clip's "ApplyDamage" event, one clip at a time.
/// </summary>
public class MeleeEnemy : Enemy {
	protected override bool CanAttack() {
		return !NeedMove();
	}

	public override void Init() {
		base.Init();
		// Each bite returns to idle, which attacks again while still at the ship.
		stateMachine[ATTACK]
			.AddEntryActions(PlayAnimationAction(ATTACK), InvokeOnAnimationEndAction(ATTACK, "ReturnToIdle"))
			.AddExitActions(CancelInvokeAction("ReturnToIdle"));
	}

	protected override void OnAnimationEvent(SmoothMoves.UserTriggerEvent triggerEvent) {
		base.OnAnimationEvent(triggerEvent);
		if (InState(ATTACK) && triggerEvent.tag.Equals("ApplyDamage")) {
			Base.instance.ApplyDamage(Str);
		}
	}
}
