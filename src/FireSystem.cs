/*
 * Drives shooting for a component. Prepare finds an optional bone animation and builds the bullet
 * pool. StartFire runs a coroutine that calls OneShot every interval until StopFire flags it, and
 * EndFire cuts it off at once. Each shot places a pooled bullet at the muzzle, lets the subclass
 * set its stats, then notifies onFire.
 */
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using SmoothMoves;
using UnityEngine;

public abstract class FireSystem : PreparableObject {
	public OnFire onFire;

	[HideInInspector]
	public Vector3 direction;
	protected bool isFiring;
	protected bool isStoppingFire;
	ObjectPool<Bullet> bulletPool;
	protected BoneAnimation boneAnimation;
	protected int animationCount;
	protected Transform cachedTransform; //equals transform - cached for optimization

	protected abstract float GetBulletSpeed ();
	protected abstract float GetBulletInterval ();
	protected abstract Vector3 GetCanonOffset ();
	protected abstract GameObject GetBulletPrefab ();
	protected abstract int GetBulletLayer ();
	protected abstract int GetPoolSize ();
	protected abstract void PrepareBullet (GetStartPoint getStartPoint, Bullet bullet);

	protected override void Awake () {
		base.Awake ();
		cachedTransform = transform;
	}

	public override void Prepare () {
		base.Prepare ();
		boneAnimation = GetComponentInChildren<BoneAnimation> ();
		if (boneAnimation != null) {
			for (int i = 0; i < boneAnimation.GetClipCount (); i++) {
				var clip = boneAnimation [i];
				// Counts the clips named shooting…, so that OneShot can play shooting0 to
				// shootingN-1 at random.
				if (clip.name.StartsWith ("shooting")) {
					animationCount++;
				}
				clip.time = GetBulletInterval () + Time.deltaTime;
			}
		}
		// Prepare must run before OneShot, which spawns bullets from this pool.
		bulletPool = new ObjectPool<Bullet> (Bullet.Parent, GetBulletPrefab (), GetPoolSize ());
	}

	public virtual void StartFire (float delay = 0) {
		if (isFiring) {
			// A repeated start only cancels a pending stop, so calling this every frame keeps a
			// single coroutine running.
			isStoppingFire = false;
			return;
		}
		isFiring = true;
		StartCoroutine ("Firing", delay);
	}

	public virtual void StopFire () {
		if (isFiring) {
			isStoppingFire = true;
		}
	}

	public void EndFire () {
		isFiring = false;
		isStoppingFire = false;
		StopCoroutine ("Firing");
	}

	public virtual void OneShot () {
		if (animationCount > 0 && boneAnimation != null) {
			boneAnimation.Play ("shooting" + Random.Range (0, animationCount));
		}
		var bullet = bulletPool.Spawn ();
		// Reads position and direction each time it is called, not once when the shot is fired.
		GetStartPoint getStartPoint = () => new StartPoint (cachedTransform.position + GetFinalBulletOffset (), direction);
		var bt = bullet.transform;
		bt.position = getStartPoint ().position;
		bt.rotation = Util.Rotation (direction);
		bt.localScale = Vector3.one;
		bullet.gameObject.layer = GetBulletLayer ();
		bullet.name = "Bullet from " + name;
		PrepareBullet (getStartPoint, bullet);
		if (onFire != null) {
			onFire (bullet);
		}
	}

	protected IEnumerator Firing (float delay) {
		yield return new WaitForSeconds (delay);
		// Because this is a do-while, a started burst always fires at least once, and a stop takes
		// effect only after the current interval wait.
		do {
			OneShot ();
			yield return new WaitForSeconds (GetBulletInterval());
		} while (!isStoppingFire);
		isStoppingFire = false;
		isFiring = false;
	}

	Vector3 GetFinalBulletOffset () {
		var bulletDirection = this.direction;
		var offset = GetCanonOffset ();
		// The offset's x runs along the direction and its y along the left perpendicular:
		// direction (0,1) with offset (50,10) gives (−10,50).
		return bulletDirection * offset.x + new Vector3 (-bulletDirection.y, bulletDirection.x) * offset.y;
	}
}
