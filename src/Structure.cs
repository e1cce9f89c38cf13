/*
 * A damageable object whose life falls by each hit, never below 0. Objects on layer 13 that enter
 * its trigger are treated as bullets, and the result of ProcessHit supplies the damage.
 */
using UnityEngine;

public class Structure : PreparableObject
{
    public float life;
	public float maxLife = 100;
    
    public virtual void ApplyDamage(float damage, bool isEggDamage = false)
    {
		life = Mathf.Max(life - damage, 0);
	}

	public void OnTriggerEnter2D(Collider2D other)
	{
		if(other.gameObject.layer != 13)
			return;
		
		Bullet bullet = other.GetComponent<Bullet>();
        var damageEffect = bullet.ProcessHit(other.transform.position);
		
		// A null result from ProcessHit leaves life unchanged.
		if(damageEffect != null)
			ApplyDamage(damageEffect.damage);
	}
}
