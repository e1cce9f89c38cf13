/*
 * Power that fires at the mouse position as soon as it is triggered.
 */
using UnityEngine;

public abstract class PowerImmediate : PowerEffect {
    public override void Trigger(Power power, OnPowerTriggered onPowerTriggered) {
        base.Trigger(power, onPowerTriggered);
        UsePower();
    }
}
