/*
 * Base for power effects: Trigger stores the power and callback, and UsePower starts the effect
 * coroutine at the world mouse position, unblocks UI and reports the power. Subclasses decide when
 * UsePower runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class PowerEffect : MonoBehaviour {
    protected OnPowerTriggered onPowerTriggered;
    protected Power power;
    
    public virtual void Trigger(Power power, OnPowerTriggered onPowerTriggered) {
        this.power = power;
        this.onPowerTriggered = onPowerTriggered;
    }
    
    protected virtual void UsePower() {
        var mousePos = Util.GetWorldMousePosition();
        StartCoroutine(StartEffect(mousePos));
        UIBlocker.Unblock();
        if(onPowerTriggered != null)
            onPowerTriggered(power);
    }
    
    /// <summary>
    /// Routes a hit to the PowerEffect on the collider's attached rigidbody, so the collider must
    /// have a rigidbody carrying that component.
    /// </summary>
    public static void ApplyPower(Collider2D powerCollider, Enemy enemy) {
        powerCollider.attachedRigidbody.GetComponent<PowerEffect>().ApplyOnUnit(enemy, powerCollider);
    }
    
    /// <summary>
    /// Does nothing unless overridden.
    /// </summary>
    public virtual void ApplyOnUnit(Enemy enemy, Collider2D triggeredCollider) {
    }
    
    protected abstract IEnumerator StartEffect(Vector3 mousePos);
}
