/*
 * Supplies enemy settings to FireSystem: bullets on layer 13, a pool of five, a muzzle canonLength
 * ahead along the aim, and damage taken from the owner's Str.
 */
using UnityEngine;

public class EnemyFireSystem : FireSystem {
	public Enemy owner;
	public float speed;
	public float interval;
	public GameObject bulletPrefab;
	public float canonLength = 50;

	protected override int GetBulletLayer () {
		return 13;
	}

	protected override float GetBulletSpeed () {
		return speed * 0.7f;
	}

	protected override GameObject GetBulletPrefab () {
		return bulletPrefab;
	}

	protected override float GetBulletInterval () {
		return interval;
	}

	protected override Vector3 GetCanonOffset () {
		return new Vector3 (canonLength, 0, 0);
	}

	protected override int GetPoolSize () {
		return 5;
	}

	protected override void PrepareBullet (GetStartPoint getStartPoint, Bullet bullet) {
		// The remaining arguments are knockback 1, penetration 0 and critical 1.
		bullet.Init (getStartPoint, speed, owner.Str, 1, 0, 1);
	}
}
