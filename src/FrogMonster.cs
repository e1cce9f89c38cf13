/*
 * Runs a melee frog child. Setup drops it at a random point, then pushes the global OnBirth
 * trigger and updates the state machine at once. The jump animation therefore starts that same
 * frame, and the child returns to idle when the animation ends.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class FrogMonster : MeleeEnemy
{
	public override void Init()
	{
		base.Init();
		
		var birthState = FiniteStateMachine.State.WithName(BIRTH)
											.AddEntryActions(new Action[]
											{
												PlayAnimationAction("jump"),
												InvokeOnAnimationEndAction("jump", "ReturnToIdle")
											})
											.AddExitActions(CancelInvokeAction("ReturnToIdle"));

		var birthTrigger = FiniteStateMachine.Trigger.WithName("OnBirth").ToState(BIRTH);	
		
		stateMachine.AddStates(birthState).AddGlobalTrigger(birthTrigger);
	}
	
	public override void Setup(float y)
	{
		base.Setup(y);
		
		// x is drawn from -10 to 400 and y from -250 to 250; depth is kept.
		cachedTransform.position = new Vector3(Random.Range(-10f, 400f), Random.Range(-250f, 250f), cachedTransform.position.z);
		
		stateMachine.PushEvent("OnBirth");
		stateMachine.Update();
	}
}
