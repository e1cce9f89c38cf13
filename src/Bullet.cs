/*
 * Player and enemy projectiles. A Bullet is initialised with speed, damage and a hit count,
 * tweened along a straight line and, if useRayCast is set, swept each physics step with 2D
 * linecasts to find enemies. An enemy that is hit calls back into ProcessHit, which builds a
 * DamageEffect and counts down penetration. Death then runs the death callback, stops motion and
 * recycles the object, and OnRecycle resets per-life state so pooled bullets start fresh.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class DamageEffect
{
	public float damage;
	public float knockback;
	public float speed;
	public float critical;
	public Vector3 direction;

	public bool IsCritical
	{
		// critical multiplies damage, so any value above 1 counts as a critical hit.
		get{ return critical > 1f; }
	}
}

public struct StartPoint
{
	public Vector3 position;
	public Vector3 direction;

	public StartPoint(Vector3 position, Vector3 direction)
	{
		this.position = position;
		this.direction = direction;
	}
}

public class Bullet : RecyclableObject
{	
	private static GameObject parent;
	public static GameObject Parent
	{
		get
		{
			if (parent == null)
			{
				parent = new GameObject("Bullet Parent");
				parent.transform.parent = WorldRoot.Instance.transform;
				parent.transform.localPosition = Vector3.zero;
				parent.transform.localScale = Vector3.one;
			}
			return parent;
		}
	}
	
	public bool useRayCast;

	public OnBulletDeath onBulletDeath;
	public OnBulletEvent onBulletHit;

	protected Vector3 direction;
	protected float speed;
	protected float damage;
	protected float knockback;
	protected float penetration;
	protected float critical;
	protected float hitsLeft;
	private bool wasHit;

	private List<Enemy> alreadyHit = new List<Enemy>();
	protected int raycastLayer;
	private Vector3 hitPosition;
	private Vector2 startPosition;
	
	private RaycastHit2D[] hits = new RaycastHit2D[5];

	protected bool isDead;

	protected Transform cachedTransform;

	protected GetStartPoint getStartPoint;


	protected virtual void Awake()
	{
		cachedTransform = transform;
	}
	
	public virtual void Init(GetStartPoint getStartPoint, float speed, float damage, float knockback, float penetration, float critical)
	{
		this.speed = speed;
		this.damage = damage;
		this.getStartPoint = getStartPoint;
		this.knockback = knockback;
		this.penetration = penetration;
		this.hitsLeft = penetration;
		this.critical = critical;
		isDead = false;

		if (useRayCast)
		{
			// The mask is bit 8 for a bullet on layer 11 and bit 10 for any other layer.
			raycastLayer = 1 << (gameObject.layer == 11 ? 8 : 10);
			startPosition = Util.Convert(getStartPoint().position);
		}
		
		StartMovement();
	}

	protected float BulletMaxMoveDistance
	{
		get { return (WorldRoot.W + WorldRoot.H / 2f); }
	}
	
	protected virtual void StartMovement()
	{
		direction = getStartPoint().direction;

		Vector3 start = getStartPoint().position;
		Vector3 finish = start + direction * BulletMaxMoveDistance;
		
		// Example: W = 1000 and H = 600 give a 1300-unit flight; at speed 650 the tween takes 2
		// seconds before Death.
		LeanTween.move(gameObject, finish, (finish - start).magnitude / speed).setOnComplete(Death);
	}

	public virtual DamageEffect ProcessHit(Vector3 hitPosition)
	{
		if (isDead)
			return null;

		this.hitPosition = hitPosition;
		// onBulletHit fires only on the first hit of each life; wasHit is reset in OnRecycle.
		if (!wasHit)
		{
			wasHit = true;
            if (onBulletHit != null)
                onBulletHit(this);
		}
        
		DamageEffect damageEffect = new DamageEffect();
		damageEffect.damage = damage * critical;
		damageEffect.knockback = knockback;
		damageEffect.speed = speed;
		damageEffect.direction = direction;
		damageEffect.critical = critical;

		CheckPenetration(damageEffect);
		
		return damageEffect;
	}

	protected virtual void FixedUpdate()
	{
		if (!useRayCast || isDead) 
			return;
		
		float distanceThisFrame = speed * Time.fixedDeltaTime;
		
		Vector3 position = cachedTransform.position;
		// Each step sweeps from the end of the previous sweep to where the bullet will be after
		// this step, so no stretch of the path is skipped between frames.
		Vector2 endPosition = Util.Convert(position + direction * distanceThisFrame);

		Color color = Color.Lerp(Color.white, Color.red, position.x / WorldRoot.W + 0.5f);
		Debug.DrawLine(startPosition, endPosition, color, 2f);
		
		int hitCount = Physics2D.LinecastNonAlloc(startPosition, endPosition, hits, raycastLayer);

		if (hitCount > hits.Length)
		{
			Debug.LogError(string.Format("More hits {0} at collision of {1}.", hitCount, name));
		}

		startPosition = endPosition;
		
		for (int i = 0; i < hitCount; i++)
		{
			RaycastHit2D raycastHit = hits[i];
 			Enemy enemy = raycastHit.rigidbody.GetComponent<Enemy>();

			// isDead is checked again because an earlier hit in this loop can kill the bullet;
			// alreadyHit keeps one enemy from being struck twice.
			if (isDead || enemy == null || enemy.IsDead || alreadyHit.Contains(enemy)) 
				continue;
			
			// The next sweep resumes one unit past this hit.
			startPosition = raycastHit.point + Util.Convert(direction * 1f);
			alreadyHit.Add(enemy);
			enemy.BulletHit(this, raycastHit.point);
		}
	}
	
	protected virtual void CheckPenetration(DamageEffect effect)
	{
		// A bullet survives penetration hits and dies on the next one: with penetration 1,
		// hitsLeft is 0 after the first hit and -1 after the second.
		if ((--hitsLeft) < -0.05f)
			Death();
	}

	private void StopMovement()
	{
		if (useRayCast)
		{
			StartCoroutine("StopMovementAtHitPosition");	
		}
		else
		{
			LeanTween.cancel(gameObject);
		}
	}

	private IEnumerator StopMovementAtHitPosition()
	{
		// Raycast bullets keep flying until they pass the hit's x, then stop.
		while (hitPosition.x > cachedTransform.position.x)
		{
			yield return null;
		}
		
		LeanTween.cancel(gameObject);
	}

	protected override void OnRecycle()
	{
		base.OnRecycle();
		onBulletHit = null;
		onBulletDeath = null;
		wasHit = false;
		alreadyHit.Clear();
	}

	protected virtual void Death()
	{
		if (isDead)
			return;

		isDead = true;

		if (onBulletDeath != null)
			onBulletDeath(this);
		
		StopMovement();
		Recycle();
	}
}
