/*
 * Shared player-side firing: loads a weapon, spawns its cannon model, aims it each frame through
 * the subclass's UpdateDirection, and answers the base FireSystem's bullet queries from that
 * weapon. Prepare must run first, since SetWeapon creates canon and Update does nothing while
 * canon is null or isPrepared is false. StartFire records roundStart, and both StopFire's ending
 * sound and OneShot's volume fade measure from it.
 */
using UnityEngine;

public abstract class BasePlayerFireSystem : FireSystem
{
	protected Weapon weapon;

	private ParticleSystem shellEmiter;
	
	private GameObject canon;

	private int endingSoundId;

	private float roundStart;

	public override void Prepare()
	{
		SetWeapon();
		base.Prepare();
	}

	protected abstract Weapon GetWeapon();
	
	protected abstract void UpdateDirection();

	private void Update()
	{
		if (canon == null || TimeManager.IsPaused || !isPrepared)
			return;

		UpdateDirection();
	}

	protected void SetDirection(Vector3 direction)
	{
		// Backward aim is flattened onto the vertical axis: (-0.6, 0.8) becomes (0, 0.8) and then
		// (0, 1).
		if (direction.x < 0)
		{
			direction.x = 0;
			direction.Normalize();
		}
		
		this.direction = direction;
		canon.transform.rotation = Util.Rotation(direction);
	}

	public override void StartFire(float delay = 0)
	{
		if (!isFiring)
		{
			AudioManager.StopById(endingSoundId);
			roundStart = Time.time + delay;	
		}
		base.StartFire(delay);
	}

	public override void StopFire()
	{
		// The ending sound plays only for a round that is still firing, is not already stopping
		// and has lasted longer than 0.2 seconds.
		if (weapon.endingSound != null && isFiring && !isStoppingFire && Time.time - roundStart > 0.2f)
			endingSoundId = AudioManager.Play(weapon.endingSound, SoundGroup.None, 1f);

		base.StopFire();
	}

	public override void OneShot()
	{
		if (weapon is PlayerWeapon)
		{
			float spread = (weapon as PlayerWeapon).bulletSpread;
			if (spread > 0)
			{
				Quaternion spreadRotation = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(-spread, spread));
				// The rotated direction stays in the field until the next SetDirection overwrites
				// it.
				direction = spreadRotation * direction;
			}
		}
		
		base.OneShot();

		float silenceLevel = 1f;

		if (Time.time > roundStart + weapon.silenceStartTime)
		{
			// Volume fades linearly from 1 to weapon.silenceLevel over silenceDuration: with start
			// 1, duration 2 and level 0.4, at 2 seconds into the round it is 0.4 + 0.6 * 0.5 =
			// 0.7.
			silenceLevel = weapon.silenceLevel + (1f - weapon.silenceLevel) * 
				Mathf.Clamp01(1f - (Time.time - weapon.silenceStartTime - roundStart) / weapon.silenceDuration);
		}

		AudioManager.PlayRandomShot(weapon.fireSounds, SoundGroup.None, silenceLevel);
		
		if (shellEmiter != null)
		{
			shellEmiter.startRotation = -Util.Angle(direction);
			shellEmiter.Emit(1);
		}
	}

	private void SetWeapon()
	{
		weapon = GetWeapon();
		weapon.CacheValues();

		// The previous cannon is destroyed before the new weapon's prefab is added, so preparing
		// again leaves a single cannon.
		Destroy(canon);
		canon = NGUITools.AddChild(gameObject, weapon.weaponPrefab);
		canon.transform.localPosition = new Vector3(0f, 0f, -1f);
		shellEmiter = canon.GetComponentInChildren<ParticleSystem>();
	}

	protected override Vector3 GetCanonOffset()
	{
		return new Vector3(weapon.canonLength, 0f, 0f);
	}

	protected override float GetBulletSpeed()
	{
		return weapon.speed;
	}

	protected override int GetBulletLayer()
	{
		return 11;
	}

	protected override float GetBulletInterval()
	{
		return weapon.Interval;
	}

	protected override GameObject GetBulletPrefab()
	{
		return weapon.bulletPrefab;
	}

	protected override void PrepareBullet(GetStartPoint getStartPoint, Bullet bullet)
	{
		weapon.PrepareBullet(getStartPoint, bullet);
	}

	protected override int GetPoolSize()
	{
		// Example: W = 1000 and speed 500 give 2 * 1.5 = 3; an interval of 0.25 then gives ceil(3
		// / 0.25) = 12 pooled bullets.
		float bulletsPerScreen = Mathf.Max(1f, WorldRoot.W / GetBulletSpeed()) * 1.5f;
		float minimumTime = Mathf.Min(1f, GetBulletInterval());
		return Mathf.CeilToInt(bulletsPerScreen / minimumTime);
	}
}
