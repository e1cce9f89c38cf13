/*
 * Runs a game level's lifecycle. Awake makes this the static instance, resets per-level static
 * counters and subscribes to spawn events. Prepare refreshes resources and loads the background,
 * and OnAllPrepared enables player fire and starts spawning. Kills update the kill and overkill
 * counters, and wave starts update the HUD. When all enemies die, StopAll halts spawning and
 * shooting, then results are recorded and the victory screen shown. GameOver and ExitLevel also
 * stop everything, and LeaveLevel logs analytics before loading the menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Random = UnityEngine.Random;

public abstract class BaseGameManager : PreparableObject {
	/// <summary>
	/// Each value's name is appended to "Background" in LoadBackground to form a Resources path, so
	/// every value needs a prefab of that name.
	/// </summary>
	protected enum BackgroundType { Simple, Ice, Moon, Rocks }; 

	/// <summary>
	/// Must be assigned before Awake, which reads its EventPrefix; OnDestroy clears it, so each new
	/// level has to set it again.
	/// </summary>
	public static BaseLevel level;
	public static BaseGameManager instance;
	public GameObject snow;
	public BaseSpawn spawn;
	public PlayerFireSystem fire;
	public GrayscaleEffect tutorialMainCameraEffect;

	/**
	 * Blocks that block game action (enemy spawn then elixier) after certain event.
	 * Also highlights HUD elements and slows down time.
	 * */
	[System.Serializable]
	public class TutorialBlock {
		public GameObject section;
		public float delay;
		public float showTime;
	}
	public TutorialBlock[] blocks;

	protected VictoryInfo victoryInfo = new VictoryInfo ();

	#region stats
	public static float Complexity {
		get {
			return instance.CalculateComplexity ();
		}
	}
	public virtual float LevelProgress {
		get {
			return 0;
		}
	}
	public virtual float CurrentWave {
		get { return currentWave; }
	}
	#endregion

	#region MonoBehaviour
	protected override void Awake () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		base.Awake();
		instance = this;
		BonusGenerator.gathered = new Cash ();
		Elixir.spawned = Elixir.taken = 0;
		UIReviveBlock.reviveTimes = 0;
		spawn.onStartWave += OnStartWave;
		spawn.onEnemyDead += OnEnemyDeath;
		spawn.onAllEnemyDead += OnAllEnemiesDead;
        if (snow != null){
            snow.SetActive (GetBackgroundType () == BackgroundType.Ice);
        }
        
		Analytics.Screen ("Game:" + BaseGameManager.level.EventPrefix);
	}

    protected override void OnDestroy () {
		base.OnDestroy();
		BaseGameManager.level = null;
	}

	public override void Prepare () {
		base.Prepare ();
		GameMenu.UpdateResources ();
		LoadBackground ();
	}
	public override void OnAllPrepared () {
		base.OnAllPrepared ();
		fire.enabled = true;
		spawn.StartSpawn ();
	}
	#endregion

	#region Tutorial
	bool clickTriggerred;

	public void OnClickAction () {
		clickTriggerred = true;
	}

	protected IEnumerator WaitForTutorialAction () {
		clickTriggerred = false;
		while (!clickTriggerred) {
			yield return null;
		}
	}
	#endregion

	#region Game
	protected int killed, currentWave; //total killed and wave number
	protected abstract float CalculateComplexity ();

	int overkillCount;
	/// <summary>
	/// Starts at -MaxValue so the first kill always takes the reset branch.
	/// </summary>
	float lastKillTime = -float.MaxValue;

	protected virtual void OnEnemyDeath (Enemy enemy) {
		killed++;
		
		// Kills less than 1.75 s apart form a chain: kills at 10, 11 and 12.5 s give counts 1, 2
		// and 3 and show overkill 2 and 3, while a kill at 15 s resets the count to 1 and clears
		// the display.
		if (Time.time - lastKillTime > 1.75f) {
			overkillCount = 1;
			GameMenu.ClearOverkill();
		} else {
			overkillCount++;
			if (overkillCount > 1) {
				GameMenu.ShowOverkill (overkillCount);
			}
		}
		lastKillTime = Time.time;
	}

	protected virtual void OnAllEnemiesDead () {
		StopAll ();
		// Passes 6 for boss levels and 2 otherwise to Exec.Do, whose callback collects the
		// remaining bonuses, records results and shows the victory screen.
		Exec.Do (LevelGameManager.isBoss ? 6 : 2, delegate {
			BonusGenerator.CollectAll ();
			OnLevelFinished ();

			GameMenu.instance.victory.Show (victoryInfo);
		});
	}

	protected virtual void OnStartWave (Wave wave) {
		currentWave++;
		GameMenu.SetWaveNumber ();
		GameMenu.ShowInfo (GetInfoText (), false);
	}

	protected virtual string GetInfoText () {
		return "Wave " + currentWave;
	}

	protected virtual void OnLevelFinished () {
		victoryInfo.elixirTaken = Elixir.taken;
		victoryInfo.elixirTotal = Elixir.spawned;
		victoryInfo.killed = killed;
		victoryInfo.collected = BonusGenerator.gathered;
		victoryInfo.bonus = level.VictoryBonus;
		// The level's victory bonus is credited to the account at the same moment the results are
		// recorded.
		AccountState.Cash += victoryInfo.bonus;
	}

	public void GameOver () {
		StopAll();
		GameMenu.instance.defeat.SetActive (true);
	}

	public void ExitLevel () {
		StopAll ();
		LeaveLevel (false);
	}

	public virtual void LeaveLevel (bool isVictory) {
		if (UIReviveBlock.reviveTimes > 0) {
			Analytics.Event ("Revive:Chain", level.EventPrefix, UIReviveBlock.reviveTimes);
		}
		Analytics.Event ("SuccessRate", level.EventPrefix, isVictory ? 1 : 0);
		// Counts each revive as a full refill: maxLife 100, one revive and 40 life left gives 100
		// × 2 − 40 = 160.
		Analytics.Event ("DamageReceived", level.EventPrefix, isVictory ? "Win" : "Lost", Base.instance.maxLife * (UIReviveBlock.reviveTimes + 1) - Base.instance.life);
		ShowMainMenu (isVictory);
	}

	protected virtual void ShowMainMenu (bool isVictory) {
		UISceneManager.LoadMenu (MainMenuState.AfterLevel);
	}

	protected virtual void StopAll () {
		spawn.StopSpawn ();
		foreach (var enemy in Enemy.all) {
			enemy.EndGame ();
		}
		// Ends every active fire system, enemy ones included, not only the player's.
		foreach (var fireSystem in NGUITools.FindActive<FireSystem>()) {
			fireSystem.EndFire ();
		}
		fire.enabled = false;
	}
	#endregion

	protected virtual exSprite LoadBackground () {
		var background = Resources.Load<GameObject> ("Background" + GetBackgroundType ());
		// The position is set on the loaded prefab before Instantiate, so the copy starts at z 50.
		background.transform.position = new Vector3 (0, 0, 50);
		var item = Instantiate (background).GetComponent<exSprite> ();
		item.customSize = true;
		item.width = WorldRoot.W;
		item.height = WorldRoot.H * WorldRoot.AspectCorrection;
		return item;
	}

	protected abstract BackgroundType GetBackgroundType ();
}
