/*
 * Carries out the psy power. StartEffect spawns a PsyExplosion at the drop point, keeps it up for
 * a duration taken from Balance, then destroys this object. While the explosion's collider is
 * active, each enemy it touches gets a projectile tweened from the signal point toward where that
 * enemy will be. On arrival, the enemy takes damage, a blue tint and a freeze effect. After the
 * explosion ends, every touched enemy takes the damage a second time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class PsyAttack : PowerDragDrop
{
   public GameObject explosionPrefab;
   public GameObject freezeTrailPrefab;
   public GameObject enemyFreezeEffect;
   public AudioClip shotSound;
   private float duration;
   private float psyDamage;

   private HashSet<Enemy> damagedEnemies = new HashSet<Enemy>();
   private Vector3 signalPoint;

   public override void ApplyOnUnit(Enemy enemy, Collider2D triggeredCollider)
   {
      // The set limits each enemy to one hit per activation; StartEffect clears it.
      if (damagedEnemies.Contains(enemy))
      {
         return;
      }
      damagedEnemies.Add(enemy);
      AudioManager.Play(shotSound, SoundGroup.None);
      GameObject psyShot =
         Instantiate(freezeTrailPrefab, signalPoint, Quaternion.identity) as GameObject;
      Vector3 moveTo = enemy.cachedTransform.position;
	  var distance = Vector3.Distance(signalPoint, moveTo);
	  // Aims ahead of the enemy by an offset that grows with its speed and the distance. At
	  // distance 500, the x offset is the speed times 1.8.
	  moveTo = moveTo - new Vector3(enemy.Speed, 0) * 0.9f * distance / 250;
      // Travel time is the distance divided by 250, the same divisor used for the lead above, with
      // an ease-out curve.
      LeanTween.move(psyShot, moveTo, (moveTo - signalPoint).magnitude / 250).setEase(LeanTweenType.easeOutCirc).
         setOnComplete(
            () =>
            {
               psyShot.GetComponent<ParticleSystem>().Stop();
               enemy.ApplyDamage(psyDamage);
			   enemy.ApplyColor(Color.blue, duration + 1);
               GameObject freezeEffect =
					WorldRoot.CreateEffect(enemy.cachedTransform.position + new Vector3(15, 0), enemyFreezeEffect, duration);
               // Stops the freeze particles one second before the duration runs out; the null
               // check covers an effect that was destroyed earlier.
               Exec.Do(duration - 1,
                  delegate
                                                    {
                                                       if (freezeEffect != null)
                                                       {
                                                          freezeEffect.GetComponent<ParticleSystem>().Stop();

                                                       }
                                                    });
               enemy.ApplyPowerEffect(duration, freezeEffect);
            });
      // The shot object is removed after 2 seconds, whether or not the tween has finished.
      Destroy(psyShot, 2f);

   }

   protected override IEnumerator StartEffect(Vector3 mousePos)
   {
      damagedEnemies.Clear();
      // Duration uses the power's level, while damage uses the current skill level through
      // GetCurrent.
      duration = Balance.Get("psy.duration", power.Level);
      psyDamage = Balance.GetCurrent("psy.damage");
      GameObject explosionObject = NGUITools.AddChild(gameObject, explosionPrefab);
      explosionObject.transform.localPosition = mousePos;
      PsyExplosion explosion = explosionObject.GetComponent<PsyExplosion>();
      signalPoint = explosion.signal.transform.position;
      // Waits for the explosion coroutine, which spans the spawn animation, the duration and the
      // death animation.
      yield return explosion.StartCoroutine("StartEffect", duration);
      Destroy(gameObject, 1);
      
      foreach(Enemy enemy in damagedEnemies)
      {
         enemy.ApplyDamage(psyDamage);
      }
   }
}
