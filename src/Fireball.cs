/*
 * A drag-and-drop power. It drops one fireball at the release point and, 0.2 apart, fireball.count
 * − 1 more at random points 100 away. Each fireball records its start point and, 0.6 later,
 * enables its collider and plays its scale tween. ApplyOnUnit credits damage only to the recorded
 * points nearest the touching collider that have not yet hit that enemy. This stops one blast from
 * damaging the same enemy twice.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Fireball : PowerDragDrop
{
    /// <summary>
    /// Cleared when the effect starts.
    /// </summary>
    public static bool waitForTutorialFireball = false;

    public GameObject explosionPrefab;

    public AudioClip launchSound;
    public AudioClip extraLaunch;

    /// <summary>
    /// One entry per fireball, cleared at the start of each effect.
    /// </summary>
    private List<EffectStartPoint> effectStartPoints = new List<EffectStartPoint>();

    private class EffectStartPoint
    {
        public Vector3 point;

        public List<Enemy> damagedEnemies = new List<Enemy>();

        public EffectStartPoint(Vector3 point)
        {
            this.point = point;
        }
    }

    public override void ApplyOnUnit(Enemy enemy, Collider2D collider)
    {
        float damage = Balance.Get("fireball.damage", power.Level);

        float actualDamage = 0f;
        // Only the blast nearest the collider that touched the enemy adds its damage; an enemy in
        // an overlap of two blasts is touched by both colliders and takes double.
        Vector3 centre = transform.InverseTransformPoint(collider.transform.position);
        // Converted into this object's local space to match the fireball positions. Min needs at
        // least one recorded point, which CreateFireball adds before any collider is enabled.
        float nearest = effectStartPoints.Min(p => (p.point - centre).sqrMagnitude);
        foreach(EffectStartPoint p in effectStartPoints)
        {
            // Points tied for nearest each count, so a centre exactly between two blasts collects
            // damage from both.
            if(p.damagedEnemies.Contains(enemy) || (p.point - centre).sqrMagnitude > nearest)
                continue;
            
            p.damagedEnemies.Add(enemy);
            actualDamage += damage;
        }

        if(actualDamage > 0f)
        {
            enemy.ApplyColor(Color.red, 1f);
            enemy.ApplyDamage(actualDamage);
        }
    }

    protected override IEnumerator StartEffect(Vector3 mousePos)
    {
        if(waitForTutorialFireball)
        {
            waitForTutorialFireball = false;
        }

        effectStartPoints.Clear();
        CreateFireball(mousePos, false);

        var count = Balance.GetCurrentInt("fireball.count");
        for(var i = 0; i < count - 1; i++)
        {
            yield return new WaitForSeconds(0.2f);
            CreateFireball(mousePos + Util.RandomOnCircle * 100, true);
        }

        Destroy(gameObject, 4f);
    }

    private void CreateFireball(Vector3 pos, bool additional)
    {
        // Sets the collider scale tween's starting size.
        float area = Balance.GetCurrentInt("fireball.area");

        effectStartPoints.Add(new EffectStartPoint(pos));

        GameObject explosion = NGUITools.AddChild(gameObject, explosionPrefab);
        explosion.transform.localPosition = pos;
        TweenScale colliderScale = explosion.GetComponentInChildren<TweenScale>();
        colliderScale.from = Vector3.one * area;
        Destroy(explosion, 1.8f);

        if(!additional)
            AudioManager.PlayShot(launchSound, SoundGroup.None);

        // The collider stays disabled until this delay ends, then its scale tween plays forward
        // from the area size.
        Exec.Do(0.6f, () =>
        {
            if(additional)
                AudioManager.PlayShot(extraLaunch, SoundGroup.None);

            colliderScale.GetComponent<Collider2D>().enabled = true;
            colliderScale.PlayForward();
            Util.ShakeCamera(true);
        });
    }
}
