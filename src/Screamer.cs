/*
 * Runs a ranged enemy that rolls into place. Setup creates paused iTween move and rotate tweens.
 * The move state resumes them on entry and pauses them on exit until arrival, so rolling only
 * happens while moving. When the move ends, the enemy plays its unfold animation and then calls
 * OnArrived.
 */
using System;
using UnityEngine;

public class Screamer : RangeEnemy 
{
    const float totalRotation = Mathf.PI * 4;
    const float r = 27.5f;

	protected override bool NeedMove()
	{
		return !arrived;
	}

	public override void Init()
	{
		base.Init();

		// Removing toAttack keeps the enemy from attacking mid-roll.
		stateMachine[MOVE].RemoveTrigger("toAttack")
						  .ClearActions()
						  .AddEntryActions(new Action[]
					{
						PlayAnimationAction("roll"),
						() => iTween.Resume(gameObject)
					})
		                  .AddExitActions(new Action[]
		                  {
		                  	() =>
		                  	{
		                  		if (!arrived)
		                  			iTween.Pause(gameObject);
		                  	}
		                  });
		
        stateMachine[DEATH].AddEntryActions(() => 
		{              
			// Resets the roll rotation so the death animation plays upright.
			gameObject.transform.localRotation = Quaternion.identity;
		});
	}

	public override void Setup(float y)
	{
		base.Setup(y);

        // startRot is between 0 and pi; on progress level 13, before Screamer has been scanned, it
        // is fixed at 0.
        var startRot = Mathf.PI * UnityEngine.Random.value;

        if (LevelGameManager.Instance != null 
            && LevelGameManager.Level.progressLevel == 13 
            && !LevelGameManager.IsScanned(MobType.Screamer))
        {
            startRot = 0;
        }

		var fullRot = totalRotation + startRot;
		
        // With startRot 0, distance is 4 pi times 27.5, about 345.6; at Speed 100 that takes about
        // 3.46 seconds.
        var xMove = fullRot * r;
        var time = xMove / Speed;

		iTween.MoveBy(gameObject, iTween.Hash(
						"x", -xMove,
						"time", time,
						"space", Space.World,
						"easetype", iTween.EaseType.easeOutBack,
						"oncomplete", new Action(OnEndOfMove)));
        
        iTween.RotateBy(gameObject, iTween.Hash(
                        "z", fullRot / 2 / Mathf.PI,
                        "time", time,
                        "easetype", iTween.EaseType.easeOutBack));

		iTween.Pause(gameObject);
		// The starting tilt matches the extra roll, so the enemy ends the roll upright.
		gameObject.transform.localRotation = Quaternion.Euler(0f, 0f, -startRot * Mathf.Rad2Deg);
		
		// Hides the rune while rolling; OnEndOfMove shows it again.
		if (capralRune != null) capralRune.gameObject.SetActive(false);
	}
	
	protected override void PlayAnimation(string name)
	{
		// Knockback is ignored while rolling.
		if (!arrived && "knockback".Equals(name)) return;
		base.PlayAnimation(name);
	}
	
	void OnEndOfMove()
	{
		PlayAnimation("unfold");
		InvokeOnAnimationEndAction("unfold", "OnArrived")();
		
		if (capralRune != null) capralRune.gameObject.SetActive(true);
	}
}
