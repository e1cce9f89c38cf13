/*
 * A catapult ball that shows a random sprite and plays a sound and an explosion on its first
 * processed hit. After death it keeps its object alive for 2 seconds before recycling.
 */
using UnityEngine;

public class BulletCatapult : Bullet
{
	public exSprite sprite;
	public ParticleSystem hitExplosion;

	public AudioClip[] baseHitSounds;

	protected override void Awake()
	{
		base.Awake();
		
		// Random.Range with integer bounds picks 0, 1 or 2.
		Util.ChangeSprite(sprite, "catapult_ball" + Random.Range(0, 3));
	}

	public override void Init(GetStartPoint getStartPoint, float speed, float damage, float knockback, float penetration, float critical)
	{
		base.Init(getStartPoint, speed, damage, knockback, penetration, critical);
		sprite.enabled = true;
	}

	public override DamageEffect ProcessHit(Vector3 hitPosition)
	{
		DamageEffect effect = base.ProcessHit(hitPosition);

		if (effect != null)
		{
			AudioManager.PlayRandomShot(baseHitSounds, SoundGroup.CatapultBaseHit, 1f);
			hitExplosion.Play();
			sprite.enabled = false;
		}

		return effect;
	}
	
	public override void Recycle()
	{
		Invoke("DelayedRecycle", 2f);
	}

	private void DelayedRecycle()
	{
		base.Recycle();
	}
}
