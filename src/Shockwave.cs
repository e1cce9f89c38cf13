/*
 * Fires shockwave.count waves from the base, each spawning a field object for the rest of the
 * base's shockwave animation. Enemies touched by a wave take damage and knockback that fall off
 * with the time since that wave started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shockwave : PowerImmediate
{
   public GameObject shockwaveField;
   public AudioClip launchSound;

   private float startTime;
   private List<Enemy> damagedEnemies = new List<Enemy>();

   protected override IEnumerator StartEffect(Vector3 mousePos)
   {
      float FieldAppearTime = 0.31f;
      // The count is read again from Balance on every iteration.
      for (int i =0; i< Balance.GetCurrent("shockwave.count"); i++)
      {
         startTime = Time.time;
         // Clearing the list lets the same enemy be hit once per wave.
         damagedEnemies.Clear();
         Base.PlayOnce("shockwave");
         AudioManager.PlayShot(launchSound);
         
         yield return new WaitForSeconds(FieldAppearTime);
         GameObject fieldObject = (GameObject)Instantiate(shockwaveField);
         fieldObject.transform.parent = transform;
         fieldObject.transform.localPosition = Vector3.zero;
         fieldObject.transform.localScale = Vector3.one;
         yield return new WaitForSeconds(Base.GetAnimationDuration("shockwave") - FieldAppearTime);
         Destroy(fieldObject);
      }
      Destroy(gameObject);
   }

   public override void ApplyOnUnit(Enemy enemy, Collider2D triggeredCollider)
   {
      if (damagedEnemies.Contains(enemy))
      {
         return;
      }
      damagedEnemies.Add(enemy);
      // The falloff spans one second, and squaring makes it slow at first. At 0.5 s the factor is
      // 0.25, so damage is 0.75 of base, times 2, which gives 1.5 times base. From 1 s on, Lerp
      // clamps the result to 0.
      float normalizedTime = (Time.time - startTime)/1f;
      normalizedTime = normalizedTime*normalizedTime;
      float damage = Mathf.Lerp(Balance.Get("shockwave.damage", power.Level), 0, normalizedTime) * 2;
      float knockback = Mathf.Lerp(Balance.GetCurrent("shockwave.knockback"), 0, normalizedTime) * 2;
      enemy.ApplyDamage(damage, knockback, new Vector3(1, 0));
      enemy.ApplyColor(Color.red, 0.5f);
      enemy.ApplyPowerEffect(1, null);
   }
}
