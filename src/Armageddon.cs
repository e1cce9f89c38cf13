/*
 * A screen-wide strike: the effect coroutine spawns an explosion child, plays the launch sound,
 * and slows time and lowers the music to 0.3. It then plays the land particles, shakes the camera,
 * hides the rocket and plays the white flash, with the explosion's 2D collider enabled for a 0.1
 * second wait only. Afterwards time eases back, music returns to full and the object destroys
 * itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Armageddon : PowerImmediate
{
    public GameObject armageddonExplosion;

    public AudioClip launchSound;

    public override void ApplyOnUnit(Enemy enemy, Collider2D triggeredCollider)
    {
        var fullDamage = Balance.Get("armageddon.damage", power.Level);
        // Each unit of extraMobs adds half the base damage, so 100 base damage with extraMobs 2
        // becomes 100 × (1 + 1) = 200.
        fullDamage *= 1 + 0.5f * Balance.GetCurrent("armageddon.extraMobs");
        
        enemy.ApplyDamage(fullDamage);
    }

    protected override IEnumerator StartEffect(Vector3 mousePos)
    {
        var explosionObject = NGUITools.AddChild(gameObject, armageddonExplosion);
        var explosion = explosionObject.GetComponent<ArmageddonExplosion>();

        AudioManager.Play(launchSound, SoundGroup.None);

        TimeManager.ChangeTime(0.2f);
        AudioManager.SetMusicVolume(0.3f);
        yield return new WaitForSeconds(0.1f);

        yield return new WaitForSeconds(0.09f);

        explosion.landExplosion.Play();
        yield return new WaitForSeconds(0.01f);

        Util.ShakeCamera(false);

        explosion.rocket.gameObject.SetActive(false);
        explosion.GetComponent<Collider2D>().enabled = true;
        explosion.whiteExplosion.Play();

        yield return new WaitForSeconds(0.1f);
        explosion.GetComponent<Collider2D>().enabled = false;

        yield return StartCoroutine(TimeManager.ChangeTimeSlowly(1.0f, 2.0f));
        TimeManager.ResetTime();
        TimeManager.ResetTime();

        AudioManager.SetMusicVolume(1f);

        yield return new WaitForSeconds(0.5f);

        Destroy(gameObject);
    }
}
