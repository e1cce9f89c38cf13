/*
 * A drag-and-drop power. Its coroutine plays the launch sound, then places launch effects and, 0.4
 * later, rockets in rows above and below the release height. Each rocket is tweened past the right
 * edge of the world. The launch effects and rockets are destroyed after 4, and the power itself
 * after 5. ApplyOnUnit deals level-scaled damage with knockback and tints the enemy red.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bolt : PowerDragDrop
{
    const float size = 60;

    public GameObject boltLaunchPrefab;
    public GameObject boltRocketPrefab;

    public AudioClip launchSound;

    public override void ApplyOnUnit(Enemy enemy, Collider2D triggeredCollider)
    {
        // The knockback direction runs from the touching collider's centre out to the enemy.
        var hitPosition = enemy.cachedTransform.position - triggeredCollider.transform.position;
        float damage = Balance.Get("bolt.damage", power.Level);
        float knockback = Balance.GetCurrent("bolt.knockback");

        enemy.ApplyDamage(damage, knockback, hitPosition.normalized);
        enemy.ApplyColor(Color.red, 1.5f);
    }

    protected override IEnumerator StartEffect(Vector3 mousePos)
    {
        Base.PlayOnce("bolt");

        AudioManager.PlayShot(launchSound, SoundGroup.None);
        yield return new WaitForSeconds(0.5f);

        var count = Balance.GetCurrentInt("bolt.count");

        CreateLaunch(mousePos.y);
        // Rows are size (60) apart and mirrored around the centre, so a count of 3 gives five
        // rows: y, y±60 and y±120.
        for (var i = 1; i < count; i++)
        {
            yield return new WaitForSeconds(0.05f);
            CreateLaunch(mousePos.y + i * size);
            CreateLaunch(mousePos.y - i * size);
        }

        yield return new WaitForSeconds(0.4f);

        CreateBolt(mousePos.y);
        for (var i = 1; i < count; i++)
        {
            yield return new WaitForSeconds(0.05f);
            CreateBolt(mousePos.y + i * size);
            CreateBolt(mousePos.y - i * size);
        }

        Destroy(gameObject, 5f);
    }

    void CreateLaunch(float y)
    {
        var bolt = Instantiate(boltLaunchPrefab, new Vector3(WorldRoot.Left + WorldRoot.BW, y, 0), Quaternion.identity) as GameObject;
        Destroy(bolt, 4f);
    }

    void CreateBolt(float y)
    {
        GameObject bolt = NGUITools.AddChild(gameObject, boltRocketPrefab);
        bolt.transform.localPosition = new Vector3(WorldRoot.Left + WorldRoot.BW, y, 0);
        LeanTween.moveX(bolt, WorldRoot.Right + 400 + WorldRoot.BW, 1.2f);
        Destroy(bolt, 4f);
    }
}
