/*
 * Runs a melee enemy. It moves the hit effect's Ground child onto its own transform, a
 * quarter-height offset below centre, and emits four particles at the hit layer depth when struck.
 */
using UnityEngine;

public class Golem : MeleeEnemy
{
	public override void Init()
	{
		base.Init();
		
		var ground = gotHitEffectTransform.FindChild("Ground");
		
		ground.parent = transform;
		ground.localPosition = new Vector3(0, -extends.y * 0.75f, 0);
	}
	
	protected override void GotHitEffect(Bullet bullet, Vector3 position)
	{
		gotHitEffectTransform.position = position + new Vector3(0, 0, WorldRoot.gotHitLayer);
		gotHitEffectParticles.Emit(4);
	}
}
