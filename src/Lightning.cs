/*
 * A drag-and-drop power. It plays a strike animation 90 above the release point and starts a trail
 * that chains between enemies. Each hop finds the closest enemy within 350, turns the trail's
 * particles toward it and tweens the trail there. On arrival the trail calls NextJump again, which
 * damages that enemy and looks for the next one. The chain ends when the jumps run out or no enemy
 * is found, and the trail is destroyed 4 later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Lightning : PowerDragDrop
{
    public GameObject lightningTrailPrefab;
    public GameObject lightningExplosionPrefab;
    public GameObject lightningStrikePrefab;

    public AudioClip strikeSound;
    public AudioClip jumpSound;

    /// <summary>
    /// Moves effects 10 along -z from the enemy's position.
    /// </summary>
    private static readonly Vector3 effectShift = new Vector3(0f, 0f, -10f);

    public override void ApplyOnUnit(Enemy enemy, Collider2D triggeredCollider)
    {
        // The collider argument is unused, which lets NextJump pass null.
        WorldRoot.CreateEffect(enemy.transform.position + effectShift, lightningExplosionPrefab, 5);
        enemy.ApplyDamage(Balance.Get("lightning.damage", power.Level));
        enemy.ApplyColor(Color.red, 1.5f);
        enemy.ApplyPowerEffect(Balance.GetCurrent("lightning.shock"));
    }

    protected override IEnumerator StartEffect(Vector3 mousePos)
    {
        Strike(new Vector3(mousePos.x, mousePos.y + 90f));
        StartJump(mousePos);

        yield return new WaitForSeconds(0.3f);

        Destroy(gameObject, 4f);
    }

    private void Strike(Vector3 position)
    {
        var lightningStrike = Instantiate(lightningStrikePrefab, position, Quaternion.identity) as GameObject;
        var animation = lightningStrike.GetComponent<exSpriteAnimation>();
        animation.PlayDefault();

        AudioManager.PlayShot(strikeSound, SoundGroup.None);

        Destroy(lightningStrike, 1.0f);
    }

    private void StartJump(Vector3 position)
    {
        var jumpInfo = new JumpInfo();
        jumpInfo.lightning = Instantiate(lightningTrailPrefab, position, Quaternion.identity) as GameObject;
        jumpInfo.cachedTransform = jumpInfo.lightning.transform;

        jumpInfo.particleSystems = jumpInfo.lightning.GetComponentsInChildren<ParticleSystem>();
        // A count of N damages up to N enemies: a count of 3 hits three enemies, and a count of 0
        // hits none.
        jumpInfo.jumpsLeft = Balance.GetCurrentInt("lightning.count");

        jumpInfo.NextJump(this);
    }

    private class JumpInfo
    {
        public int jumpsLeft;
        public GameObject lightning;
        public ParticleSystem[] particleSystems;
        public Transform cachedTransform;

        private Enemy enemy;

        public void NextJump(Lightning powerEffect)
        {
            // The first call has no target yet; every later call comes from a finished tween and
            // damages the enemy just reached.
            if(enemy != null)
                powerEffect.ApplyOnUnit(enemy, null);

            jumpsLeft--;

            if(jumpsLeft < 0)
            {
                Destroy(lightning, 4f);
                return;
            }

            // The search starts from the trail's current position, and the enemy just hit is
            // passed in as the third argument.
            enemy = Enemy.FindClosest(cachedTransform.position, 350f, enemy);
            if(enemy == null)
            {
                Destroy(lightning, 4f);
                return;
            }
            var enemyPosition = enemy.transform.position;
            foreach(var p in particleSystems)
                p.startRotation = Mathf.PI / 2 - Util.Angle(enemyPosition - cachedTransform.position);

            var distance = (enemyPosition - cachedTransform.position).magnitude;
            // Travel is very fast after a 0.15 pause: 400 units take 0.02.
            LeanTween.move(lightning, enemyPosition, distance / 20000).setDelay(0.15f).setOnComplete(() => NextJump(powerEffect));
            AudioManager.PlayShot(powerEffect.jumpSound, SoundGroup.None);
        }
    }
}
