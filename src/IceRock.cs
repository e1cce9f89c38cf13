/*
 * Runs a self-destruct rock that never moves; it plays idle until it triggers. Init picks one of
 * three art variants, and every animation name is rewritten to include the suffix and variant.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class IceRock : SelfDestructEnemy 
{
	int variant = 1;
	
	public override void Init()
	{
		base.Init();
		// Random.Range with ints excludes the upper bound, so variant is 1, 2 or 3.
		variant = Random.Range(1, 4);
		stateMachine[IDLE].RemoveTrigger("toMove").AddEntryActions(PlayAnimationAction(IDLE));
	}
	
	public override void Setup(float y)
	{
		base.Setup(y);
		ReturnToIdle();
	}

	protected override void GotHitEffect(Bullet bullet, Vector3 position)
	{
		gotHitEffectTransform.position = position;
		gotHitEffectParticles.Emit(10);
	}

	protected override void PlayAnimation(string name)
	{
		// With variant 2, "idle" becomes "idle_ice2" here, or "idle_hard2" in a subclass.
		base.PlayAnimation(string.Format("{0}_{1}{2}", name, AnimationSuffix, variant));
	}
	
	protected override float RecycleDelay
	{
		get
		{
			// Recycling waits for the matching death animation plus 2 seconds.
			return anim[string.Format("death_{0}{1}", AnimationSuffix, variant)].length + 2; 
		}
	}
	
	protected virtual string AnimationSuffix
	{
		get
		{
			return "ice";
		}
	}
}
