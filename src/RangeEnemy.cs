using UnityEngine;

/// <summary>
/// Stops at its destination and fires its EnemyFireSystem at the ship while attacking.
/// </summary>
public class RangeEnemy : Enemy {
	public EnemyFireSystem fireSystem;

	protected override bool CanAttack() {
		return !NeedMove();
	}

	public override void Init() {
		base.Init();
		fireSystem.owner = this;
		fireSystem.direction = new Vector3(-1, 0, 0);
		// Leaving attack, by death too, stops the fire at once.
		stateMachine[ATTACK]
			.AddEntryActions(PlayAnimationAction(ATTACK), () => fireSystem.StartFire())
			.AddExitActions(fireSystem.EndFire);
	}
}
