/*
 * A plane version of Base whose trail particles follow its state. After preparation and on each
 * revive it plays the revive animation. Revives also move it back to the manager's base x offset
 * and give invulnerability until the animation plus one second has passed. Damage greys the trail
 * and knocks the plane back and then forward again. Animation events turn movement and the trail
 * on and off. Death calls SwitchMovement(true) and plays the crash animation before the base death
 * runs.
 */
using System;
using SmoothMoves;
using UnityEngine;

public class PlaneMovement : Base
{
    public ParticleSystem planeTrail;

    private Color initialTrailColor;

    protected override void Awake()
    {
        base.Awake();

        // Saved so the trail can return to this colour after the damage grey.
        initialTrailColor = planeTrail.startColor;
    }

    public override void OnAllPrepared()
    {
        base.OnAllPrepared();

        planeTrail.enableEmission = false;

        PlayRevive();
    }

    /// <summary>
    /// Left empty so the base bone checks are skipped.
    /// </summary>
    protected override void CheckBones()
    {
    }

    private void PlayRevive()
    {
        PlayOnce("revive");
    }

    protected override void DoRevive()
    {
        base.DoRevive();

        godMod = true;
        ResetTrailColor();
        
        PlayRevive();

        Root.position = new Vector3(MovementGameManager.Instance.BaseOffset, Root.position.y, Root.position.z);

        Exec.Do(
            GetAnimationDuration("revive") + 1,
            () => godMod = false
        );
    }

    public override void ApplyDamage(float damage, bool isEggDamage)
    {
        base.ApplyDamage(damage, isEggDamage);

        SetDamageTrailColor();

        // Repeated hits restart the timer, so the grey lasts 0.5 after the last hit.
        CancelInvoke("ResetTrailColor");
        if(life > 0f)
        {
            var shift = transform.localPosition.x;
            // Example: an x of 0 gives 0.1, 30 gives 0.2, and -30 gives 0.
            var knockbackTime = (30f + shift) / 30f * 0.1f;

            LeanTween.moveLocalX(gameObject, -30f, knockbackTime).setEase(LeanTweenType.easeOutCubic);
            // The return tween waits until the knockback ends plus 0.1.
            LeanTween.moveLocalX(gameObject, 0f, 0.6f).setDelay(knockbackTime + 0.1f).setEase(LeanTweenType.easeOutCubic);
            Invoke("ResetTrailColor", 0.5f);
        }
    }

    private void ResetTrailColor()
    {
        planeTrail.startColor = initialTrailColor;
    }

    private void SetDamageTrailColor()
    {
        planeTrail.startColor = Util.RGB(77, 77, 77, 255);
    }

    protected override void StartDeath()
    {
        // Stops any knockback tweens before the crash animation plays.
        LeanTween.cancel(gameObject);

        MovementGameManager.SwitchMovement(true);
        Play("crash");

        Exec.Do(
            GetAnimationDuration("crash") + 1,
            () => base.StartDeath()
        );
    }

    protected override void OnAnimationEvent(UserTriggerEvent triggerEvent)
    {
        base.OnAnimationEvent(triggerEvent);

        // The StartMovement event calls SwitchMovement(false) and starts the trail; the
        // ShipDisappear event stops the damage effect and the trail.
        if("StartMovement".Equals(triggerEvent.tag))
        {
            MovementGameManager.SwitchMovement(false);
            planeTrail.enableEmission = true;
        }

        if("ShipDisappear".Equals(triggerEvent.tag)) 
        {
            damageEffect.Stop();
            planeTrail.enableEmission = false;
        }
    }
}
