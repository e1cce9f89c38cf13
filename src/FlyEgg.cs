/*
 * Runs a short-lived egg that cannot attack or move and explodes against the base. Setup places
 * it, then pushes the global OnBirth trigger and updates the state machine at once, so the
 * appearance animation starts that frame and returns to idle. Idle loses its attack and move
 * triggers and gains one that enters the explode state once lifetime, counted down each frame from
 * 5 seconds, reaches zero. An Explosion animation event in that state deals Str damage to the
 * base.
 */
using UnityEngine;
using System;

public class FlyEgg : Enemy 
{
	const float totalLifetime = 5;
	const string EXPLODE = "explode";
	
	[HideInInspector]
	public float lifetime;
	
	protected override bool CanAttack()
	{
		return false;
	}
	
	public override void Init()
	{
		base.Init();
		var birthState = FiniteStateMachine.State.WithName(BIRTH)
											.AddEntryActions(new Action[]
											{
												PlayAnimationAction("appearance"),
												InvokeOnAnimationEndAction("appearance", "ReturnToIdle")
											});

		var birthTrigger = FiniteStateMachine.Trigger.WithName("OnBirth").ToState(BIRTH);   
		
		var explodeState = FiniteStateMachine.State.WithName(EXPLODE).AddEntryActions(new Action[]
											{
												Disappear,
												PlayAnimationAction("explosion")
											});

		// Only idle carries this trigger, so an egg still in its birth animation explodes no
		// earlier than the moment it returns to idle.
		var explodeTrigger = FiniteStateMachine.Trigger.WithName("OnTimeElapse").ToState(EXPLODE)
									.WithCondition(() => lifetime <= 0);
				
		stateMachine[IDLE].RemoveTrigger("toAttack")
				          .RemoveTrigger("toMove")
				          .AddTriggers(explodeTrigger)
				          .AddEntryActions(PlayAnimationAction(IDLE));
		stateMachine[MOVE].RemoveTrigger("toAttack");
		stateMachine.AddStates(explodeState, birthState)
			        .AddGlobalTrigger(birthTrigger);
	}
	
	public override void Setup(float y)
	{
		base.Setup(y);

		lifetime = totalLifetime;
		// Random placement across the playfield; a caller such as the fly boss may overwrite it
		// afterward.
		cachedTransform.position = new Vector3(UnityEngine.Random.Range(-10f, 400f), UnityEngine.Random.Range(-200f, 200f), cachedTransform.localPosition.z);
		
		// On progress level 10, before the egg type has been scanned, the egg appears at the fixed
		// point (200, 0).
		if (LevelGameManager.Instance != null 
			&& LevelGameManager.Level.progressLevel == 10 
			&& !LevelGameManager.IsScanned(MobType.FlyEgg))
		{
			cachedTransform.position = new Vector3(200, 0, cachedTransform.position.z);
		}
		
		stateMachine.PushEvent("OnBirth");
		stateMachine.Update();
	}
	
	protected override void Update()
	{
		// Lifetime is reduced before the base update, so the explode trigger sees this frame's
		// value.
		lifetime -= Time.deltaTime;
		base.Update();
	}
	
	protected override void OnAnimationEvent(SmoothMoves.UserTriggerEvent triggerEvent)
	{
		base.OnAnimationEvent(triggerEvent);
		
		if (InState(EXPLODE) && triggerEvent.tag.Equals("Explosion"))
		{
			Base.instance.ApplyDamage(Str, true);
		}
	}
}
