/*
 * Player bullets pick a trail from the active power-ups when created, with FireBullets taking
 * precedence. They delay their return to the pool by 1.5 trail lengths so the trail can fade. The
 * head sprite shows on Init and hides on Death. SniperBullet tints the head for fire bullets and
 * uses its own trail when neither power-up is active.
 */
using UnityEngine;

public class PlayerBullet : Bullet {
	public exSprite head;
	public TrailRenderer fireBulletTrail;
	public TrailRenderer fastBulletTrail;
	protected float recycleDelay;

	public override void OnCreate (RecycleDelegate onRecycle) {
		base.OnCreate (onRecycle);
		if (Base.IsActive (PowerUp.FireBullets)) {
			fireBulletTrail.gameObject.SetActive (true);
			// A trail time of 0.2 gives a 0.3 s delay; if neither branch sets the delay, it stays
			// at 0 and Recycle is immediate.
			recycleDelay = fireBulletTrail.time * 1.5f;
		} else if (Base.IsActive (PowerUp.FastBullets)) {
			fastBulletTrail.gameObject.SetActive (true);
			recycleDelay = fastBulletTrail.time * 1.5f;
		}
	}

	public override void Init (GetStartPoint getStartPoint, float speed, float damage, float knockback, float penetration, float critical) {
		base.Init (getStartPoint, speed, damage, knockback, penetration, critical);
		head.enabled = true;
	}

	protected override void Death () {
		base.Death ();
		head.enabled = false;
	}

	public override void Recycle () {
		if (recycleDelay > 0) {
			Invoke ("DelayedRecycle", recycleDelay);
		} else {
			base.Recycle ();
		}
	}

	void DelayedRecycle () {
		base.Recycle ();
	}
}
public class SniperBullet : PlayerBullet {
	public TrailRenderer defaultTrail;

	public override void OnCreate (RecycleDelegate onRecycle) {
		base.OnCreate (onRecycle);
		if (Base.IsActive (PowerUp.FireBullets)) {
			head.color = Util.RGB (238, 98, 7, 198);
		} else if (!Base.IsActive (PowerUp.FastBullets)) {
			defaultTrail.gameObject.SetActive (true);
			recycleDelay = defaultTrail.time * 1.5f;
		}
	}
}
