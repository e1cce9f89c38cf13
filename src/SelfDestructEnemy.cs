using FiniteStateMachine;
using UnityEngine;

/// <summary>
/// Explodes on the ship: touching it, or reaching the ship's front, damages the ship by Str and
/// ends the enemy with no drop. One that has passed the ship disappears.
/// </summary>
public class SelfDestructEnemy : Enemy {
	protected const string BASE_HIT = "baseHit";

	public override void Init() {
		base.Init();
		stateMachine.AddStates(State.WithName(BASE_HIT).AddEntryActions(HitBase, PlayAnimationAction(DEATH)))
			.AddGlobalTrigger(Trigger.WithName(BASE_HIT).ToState(BASE_HIT));
		stateMachine[MOVE].AddTriggersBefore(Trigger.WithName("toBaseHit").ToState(BASE_HIT).WithCondition(() => !NeedMove()));
	}

	void HitBase() {
		Base.instance.ApplyDamage(Str);
		Die(true);
	}

	protected override void Update() {
		base.Update();
		if (!IsDead && Base.instance != null && cachedTransform.position.x + extends.x < Base.Root.position.x - WorldRoot.BW) {
			Disappear();
		}
	}

	protected override void OnTriggerEnter2D(Collider2D other) {
		base.OnTriggerEnter2D(other);
		if (!IsDead && other.GetComponent<Base>() != null) stateMachine.PushEvent(BASE_HIT);
	}
}
