/*
 * Power that waits for the player to drag a target marker and release it: Trigger shows the marker
 * and blocks UI, and Update fires the power on release or cancels it when the release lands on an
 * object tagged UI_Powers.
 */
using UnityEngine;

public abstract class PowerDragDrop : PowerEffect {
    bool activated;
    
    /// <summary>
    /// Passes 0.2 to TimeManager.ChangeTime while aiming; ResetPower calls ResetTime on both the
    /// fire path and the cancel path.
    /// </summary>
    public override void Trigger(Power power, OnPowerTriggered onPowerTriggered) {
        base.Trigger(power, onPowerTriggered);
        activated = true;
        UIBlocker.Block();
        GameMenu.instance.target.transform.localPosition = Util.GetUIMousePosition();
        GameMenu.instance.target.SetActive(true);
        TimeManager.ChangeTime(0.2f);
    }
    
    void Update() {
        if(!activated)
            return;
        
        if (Input.GetMouseButton(0))
            GameMenu.instance.target.transform.localPosition = Util.GetUIMousePosition();
        if (Input.GetMouseButtonUp(0)) {
            // Cancelling unblocks UI, passes the negated mana cost to Base.UseMana, and resets
            // without calling the callback.
            if(UICamera.hoveredObject != null && UICamera.hoveredObject.tag == "UI_Powers") {
                UIBlocker.Unblock();
                Base.UseMana(-power.ManaCost);
                ResetPower();
            } else
                UsePower();
        }
    }
    
    
    /// <summary>
    /// Fires the base effect at the release point, then hides the marker and restores time;
    /// clearing activated stops Update from handling further input.
    /// </summary>
    protected override void UsePower() {
        base.UsePower();
        ResetPower();
    }
    
    void ResetPower() {
        activated = false;
        GameMenu.instance.target.SetActive(false);
        TimeManager.ResetTime();
    }
}
