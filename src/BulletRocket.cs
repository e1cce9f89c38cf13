/*
 * A rocket flies to the last touch point with its collider off. Splash then turns it into a
 * growing blast collider whose damage and knockback shrink until Death. Hits never end it early,
 * since CheckPenetration is empty.
 */
using UnityEngine;
using System.Collections;

public class BulletRocket : Bullet 
{
	public CircleCollider2D bulletCollider;

	public ParticleSystem splashExplosion;

	public GameObject mesh;
	public TrailRenderer defaultTrail;
	public TrailRenderer fireBulletTrail;
	public TrailRenderer fastBulletTrail;
	
	public AudioClip hitSound;
	public AudioClip[] flySounds;

	private int flySoundId;

	public override void OnCreate (RecycleDelegate onRecycle)
	{
		base.OnCreate(onRecycle);
		// Fire bullets take precedence over fast bullets; otherwise the default trail is used.
		if (Base.IsActive(PowerUp.FireBullets))
		{
			fireBulletTrail.gameObject.SetActive(true);
		}
		else if (Base.IsActive(PowerUp.FastBullets))
		{
			fastBulletTrail.gameObject.SetActive(true);
		}
		else
		{
			defaultTrail.gameObject.SetActive(true);
		}
	}

	public override void Init(GetStartPoint getStartPoint, float speed, float damage, float knockback, float penetration, float critical)
	{
		base.Init(getStartPoint, speed, damage, knockback, penetration, critical);
		mesh.SetActive(true);
		bulletCollider.enabled = false;
		
		cachedTransform.localPosition += new Vector3(0f, 0f, -10f);
	}

	protected override void StartMovement()
	{
		Vector3 direction = Util.TruncZ(PlayerFireSystem.lastTouchPos - cachedTransform.position);
		float distance = direction.magnitude;
		
		this.direction = direction / distance;
		
		LeanTween.move(gameObject, PlayerFireSystem.lastTouchPos, distance / speed).setOnComplete(delegate
		{
			StartCoroutine(Splash());
		});
		
		flySoundId = AudioManager.PlayRandom(flySounds, SoundGroup.None, 1f);
	}

	public override DamageEffect ProcessHit(Vector3 hitPosition)
	{
		DamageEffect damageEffect = base.ProcessHit(hitPosition);

		if (damageEffect != null)
		{
			// Knockback direction points outward from the blast centre rather than along the
			// flight.
			damageEffect.direction = (hitPosition - cachedTransform.position).normalized;
		}
		
		return damageEffect;
	}

	protected override void CheckPenetration(DamageEffect effect)
	{
	}

	private IEnumerator Splash()
	{
		AudioManager.StopById(flySoundId);

		LeanTween.cancel(gameObject);
		
		mesh.SetActive(false);
		bulletCollider.enabled = true;
		bulletCollider.radius = 7f * 10f;
		splashExplosion.Play();
		
		AudioManager.PlayShot(hitSound, SoundGroup.RocketHit, 1f);

		float start = Time.time;
		float duration = 0.3f;
		
		// Over 0.3 seconds the radius grows by penetration * 10, and damage and knockback fall by
		// 20%: penetration 3 takes the radius from 70 to 100, and damage drops from 100 to 80.
		float radiusSpeed = penetration * 10f / duration;
		float damageSpeed = -1f * damage * 0.2f / duration;
		float knockSpeed = -1f * knockback * 0.2f / duration;

		// This speed is copied into each DamageEffect made during the blast.
		speed = 750f;
		
		while (Time.time < start + duration)
		{
			bulletCollider.radius += radiusSpeed * Time.deltaTime;
			damage += damageSpeed * Time.deltaTime;
			knockback += knockSpeed * Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		
		Death();
	}
	
	public override void Recycle()
	{
		// Recycling is postponed by 2 seconds, keeping the object alive after Death.
		Invoke("DelayedRecycle", 2f);
	}
	
	private void DelayedRecycle()
	{
		base.Recycle();
	}
}
