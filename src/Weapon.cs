using UnityEngine;

/// <summary>
/// A gun: its prefabs are loaded by name ("Weapons/id", "Bullets/id") and its damage per level
/// comes from Balance ("id.damage").
/// </summary>
public class Weapon : Skill {
	public GameObject weaponPrefab;
	public GameObject bulletPrefab;
	public AudioClip[] fireSounds = new AudioClip[0];
	public AudioClip endingSound;
	public float silenceStartTime = 1f;
	public float silenceLevel = 0.5f;
	public float silenceDuration = 1f;

	public float canonLength = 60f;
	public float speed = 1500f;
	public float interval = 0.2f;
	public float knockback = 10f;
	public float penetration;

	float damage;

	public float Interval {
		get { return interval; }
	}

	public float DPS {
		get { return damage / Interval; }
	}

	public string Stats {
		get { return string.Format("{0} level {1}: damage {2}, interval {3}, DPS {4}", id, Level, damage, Interval, DPS); }
	}

	/// <summary>
	/// Loads the prefabs and reads the damage for the current level.
	/// </summary>
	public void CacheValues() {
		weaponPrefab = Resources.Load<GameObject>("Weapons/" + id);
		bulletPrefab = Resources.Load<GameObject>("Bullets/" + id);
		damage = Balance.Get(id + ".damage", Level);
	}

	/// <summary>
	/// One shot in ten is critical and hits double.
	/// </summary>
	public void PrepareBullet(GetStartPoint getStartPoint, Bullet bullet) {
		float critical = Random.value < 0.1f ? 2f : 1f;
		bullet.Init(getStartPoint, speed, damage, knockback, penetration, critical);
	}
}
