/*
 * An elixir drop that counts spawns and pickups to give a collected ratio. It ignores touches for
 * a short inactive window and blinks as its lifetime falls past nextBlinkTime. Half a second
 * before expiry it shows a death effect and removes itself without being taken. When taken, its
 * handler counts the pickup, raises the elixir, fades its particle colours and then shows the take
 * effect.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class Elixir : Drop
{
    public float nextBlinkTime;

    public float blinkInterval;

    private bool emissionStopped;

    public GameObject takeEffect;
    public GameObject deathEffect;
    public ParticleSystem[] effects;

    private float inactiveTime = 0.4f;

    public static ObscuredInt spawned = 0;
    public static ObscuredInt taken = 0;

    public static float Collected {
        get {
            // Example: 3 taken of 4 spawned gives 0.75; the Max keeps 0 spawned from dividing by
            // zero and yields 0.
            return (float)taken / Mathf.Max(1, spawned);
        }
    }

    void Start()
    {
        spawned++;
        onTake += TakeAnimation;
        
        if (LevelGameManager.isTutorial)
        {
            inactiveTime = 0.7f;
            NGUITools.SetLayer(gameObject, LayerMask.NameToLayer("Highlight"));
        }
    }

    protected override void Update()
    {
        lifetime -= Time.deltaTime;
        inactiveTime -= Time.deltaTime;
        
        // Lifetime keeps counting down, but blinking, expiry and touch pickup wait out the window:
        // 0.4, or 0.7 in the tutorial.
        if (inactiveTime > 0)
            return;

        // Each time lifetime passes the threshold, the threshold drops by blinkInterval and
        // visibility flips. With 5 and 0.5, it flips at 5, 4.5, 4 and so on.
        if (lifetime < nextBlinkTime && !isTaken)
        {
            var isVisible = gameObject.GetComponent<Renderer>().isVisible;
            nextBlinkTime -= blinkInterval;
            ToggleVisibility(!isVisible);
        }
        
        // Setting isTaken here makes the base Update's Take return early, so an expiring elixir is
        // never counted as taken.
        if (lifetime < 1f / 2 && !isTaken)
        {
            ToggleVisibility(true);
            if (!emissionStopped)
            {
                emissionStopped = true;
                foreach (var e in effects)
                    e.enableEmission = false;
            }
            deathEffect.SetActive(true);
            enabled = false;
            isTaken = true;
            Destroy(gameObject, 1);
        }

        base.Update();
    }

    private void TakeAnimation(Drop drop)
    {
        ++taken;
        ToggleVisibility(true);
        LeanTween.moveY(drop.gameObject, drop.cachedTransform.position.y + 100, 0.7f)
            .setEase(LeanTweenType.easeOutQuad);

        var startColors = new Dictionary<ParticleSystem, Color>();
        foreach (var effect in effects)
            startColors.Add(effect, effect.startColor);
        
        // Fades the particle colours to transparent over 0.5, then enables the take effect.
        Exec.DoParam(0.0f, 1f/2, (float t) =>
            {
                foreach (var effect in effects)
                    effect.startColor = Util.SetAlpha(startColors[effect], (1 - t));
            },
            () =>
            {
                if (takeEffect != null)
                    takeEffect.SetActive(true);
            }
        );

        Destroy(gameObject, 1f);
    }
    
    void ToggleVisibility(bool visible)
    {
        foreach(var e in effects)
            e.gameObject.GetComponent<Renderer>().enabled = visible;
        GetComponent<Renderer>().enabled = visible;
    }
}
