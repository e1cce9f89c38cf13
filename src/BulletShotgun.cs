/*
 * A shotgun shell that does not move itself. Init spawns fractionPerShot pooled pellets that fan
 * out from it, and the shell dies once every pellet has died.
 */
using UnityEngine;

public class BulletShotgun : Bullet
{
	public int fractionPerShot;
	public GameObject fractionPrefab;
	
	private ObjectPool<Bullet> fractionPool;
	private int deadFractions;

	protected override void Awake()
	{
		base.Awake();
		fractionPool = new ObjectPool<Bullet>(gameObject, fractionPrefab, fractionPerShot);
	}

	public override void Init(GetStartPoint getStartPoint, float speed, float damage, float knockback, float penetration, float critical)
	{
		isDead = false;
		deadFractions = 0;

		direction = getStartPoint().direction;
		
		// Pellets aim away from a point 350 units behind the shell, so their random offsets turn
		// into a spread.
		Vector3 fractionsAttractor = transform.position - direction * 350f;
		
		for (int i = 0; i < fractionPerShot; i++)
		{
			Bullet fraction = fractionPool.Spawn();
			fraction.name = string.Format("Fraction #{0} of {1}", i + 1, name);

			fraction.transform.position = transform.position + new Vector3(Random.Range(-5f, 15f), Random.Range(-25f, 25f)); 
			// The layer is set before fraction.Init because Init picks the raycast mask from it.
			fraction.gameObject.layer = gameObject.layer;

			Vector3 bulletDirection = fraction.transform.position - fractionsAttractor;
			bulletDirection.Normalize();

			// bulletDirection and fraction are declared inside the loop, so each delegate keeps
			// its own pellet's values.
			getStartPoint = delegate
			{
				return new StartPoint(fraction.transform.position, bulletDirection);
			};
			
			fraction.Init(getStartPoint, speed.RandomByPercent(0.1f), damage / fractionPerShot, knockback, penetration, critical);
			fraction.onBulletDeath += OnBulletDeath;
		}
	}
	
	private bool OnBulletDeath(Bullet bullet)
	{
		deadFractions++;
		
		if (deadFractions >= fractionPerShot)
			Death();
		
		return false;
	}
}
