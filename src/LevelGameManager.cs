/*
 * Specializes the level lifecycle for numbered progress levels. Awake resolves the level, moves
 * the account's active power-ups into Base and sets counters before running the base setup.
 * OnAllPrepared tunes drop rates and defers the base start. The level number drives the
 * background, boss and tutorial status, new-enemy scans and the story intros. In the tutorial
 * (level 0), tutorial sections that slow time and wait for the player hold up victory, and wins
 * record stars, bonuses, unlocks and skills.
 */
using System.Collections;
using UnityEngine;

public class LevelGameManager : BaseGameManager {
	public static LevelGameManager Instance {
		get {
			return instance as LevelGameManager;
		}
	}

	/// <summary>
	/// Any value other than -1 replaces the computed star count; Awake resets it to -1.
	/// </summary>
	public static int StarCountOverride = -1;

	public static ProgressLevel Level {
		get {
			return level as ProgressLevel;
		}
	}
	int totalCount, spawned;

	#region Stats
	public override float LevelProgress {
		get {
			return Mathf.Clamp01((float)killed / totalCount);
		}
	}
	protected LevelSpawn Spawn {
		get {
			return spawn as LevelSpawn;
		}
	}

	protected override float CalculateComplexity () {
		return level.complexity;
	}
	#endregion

	public GameObject powersBlock;
	public GameObject elixirTapPlace;
	public AudioClip baseWalkIn;

	#region MonoBehaviour

	protected override BackgroundType GetBackgroundType () {
		// Levels 0–5 use Simple, 6–9 Ice, 10–19 Moon, and 20 and above Rocks.
		if (Level.progressLevel > 19) {
			return BackgroundType.Rocks;
		}
		if (Level.progressLevel > 9) {
			return BackgroundType.Moon;
		}
		if (Level.progressLevel > 5) {
			return BackgroundType.Ice;
		}
		return BackgroundType.Simple;
	}

	protected override void Awake () {
		// Without a preset level, falls back to the spawner's level; if that is also null, the
		// object is disabled before base.Awake, which would otherwise read the level.
		if (level == null) {
			Debug.LogWarning("Level is not set.");
			if (Spawn.level != null) {
				level = Spawn.level;
			} else {
				gameObject.SetActive (false);
				return;
			}
		}
		if (Level.progressLevel == 0) {
			AccountState.TutorialStage = TutorialStageEnum.FirstLevel;
		}
		// Active power-ups are moved from the account into Base for this run, so entering the
		// level uses each of them up.
		Base.powerUps.Clear ();
		foreach (var powerup in PowerUpData.list) {
			if (AccountState.IsActive (powerup)) {
				Base.powerUps.Add (powerup);
				AccountState.ClearPowerUp (powerup);
				Analytics.Event ("Usage:PowerUps", Level.ShortPrefix, powerup.ToString (), 1);
				Analytics.Energy ("PowerUps", powerup.ToString ());
			}
		}

		spawned = 0;
		totalCount = Level.Count;
		Spawn.level = Level;
		StarCountOverride = -1;

		base.Awake ();

		spawn.onEnemySpawn += OnEnemySpawn;
		if (isTutorial) {
			snow.SetActive (false);
			powersBlock.SetActive (false);
		} else if (!HasNewEnemy)
			Destroy (GameMenu.instance.highlightCamera.gameObject);
	}

	public override void OnAllPrepared () {
		// Spreads the crystal rate over the enemy count, so 40 enemies give 0.005 each; tutorial
		// and boss levels then override it to zero.
		BonusGenerator.ChangeDefaultRate (DropType.Crystals, 0.2f / Level.Count);
		if (isTutorial) {
			BonusGenerator.ChangeDefaultRate (DropType.Coins, 0);
			BonusGenerator.ChangeDefaultRate (DropType.Crystals, 0);
			BonusGenerator.ChangeDefaultRate (DropType.Elixir, 0);
		}
		if (isBoss) {
			BonusGenerator.ChangeDefaultRate (DropType.Crystals, 0);
		}
		Exec.Do (0.5f, delegate {
			GameMenu.ShowInfo (Level.LevelName, true);
		});
		Base.PlayOnce ("move");
		Exec.Do (0.5f, delegate {
			AudioManager.Play (baseWalkIn, SoundGroup.None, 1);
		});
		// The base start, which enables fire and spawning, is passed to Exec.Do with 2, later than
		// the 0.5 used for the intro text and the walk-in sound.
		Exec.Do (2f, delegate {
			base.OnAllPrepared();
		});
		Analytics.Event ("Inventory:DPS", Level.ShortPrefix, (Skills.Get(AccountState.WeaponId) as Weapon).DPS);
		Analytics.Event ("Inventory:Gun", Level.ShortPrefix, AccountState.WeaponId, Skills.Level(AccountState.WeaponId));
		Analytics.Event ("Inventory:Slots", Level.ShortPrefix, AccountState.UnlockedPowers + 1);
		for (int i = 0; i < 3; i++) {
			string id = AccountState.GetPower(i);
			if (id != null) {
				Analytics.Event ("Inventory:Powers", Level.ShortPrefix, id, Skills.Level(id));
			}
		}
	}
	#endregion

	public override void LeaveLevel (bool isVictory) {
		Analytics.Event ("StarsCount", Level.ShortPrefix, StarCount);
		Analytics.Receive ("Levels:Drop", Level.ShortPrefix, BonusGenerator.gathered);
		base.LeaveLevel (isVictory);
	}

	protected override void ShowMainMenu (bool isVictory) {
		// Each story episode plays once: winning level 4, 9, 14, 19, 24 or 29 raises
		// StoryProgress, so replays go to the menu; winning the tutorial leads to the first
		// episode instead.
		if (isVictory && AccountState.TutorialStage == TutorialStageEnum.FirstLevel) {
			AccountState.TutorialStage = TutorialStageEnum.Finished;
			UISceneManager.LoadIntro (StoryPart.Episode1);
		} else if (isVictory && Level.progressLevel == 4 && AccountState.StoryProgress < 1) {
			AccountState.StoryProgress = 1;
			UISceneManager.LoadIntro (StoryPart.Episode2);
		} else if (isVictory && Level.progressLevel == 9 && AccountState.StoryProgress < 2) {
			AccountState.StoryProgress = 2;
			UISceneManager.LoadIntro (StoryPart.Episode3);
		} else if (isVictory && Level.progressLevel == 14 && AccountState.StoryProgress < 3) {
			AccountState.StoryProgress = 3;
			UISceneManager.LoadIntro (StoryPart.Episode4);
		} else if (isVictory && Level.progressLevel == 19 && AccountState.StoryProgress < 4) {
			AccountState.StoryProgress = 4;
			UISceneManager.LoadIntro (StoryPart.Episode5);
		} else if (isVictory && Level.progressLevel == 24 && AccountState.StoryProgress < 5) {
			AccountState.StoryProgress = 5;
			UISceneManager.LoadIntro (StoryPart.Episode6);
		} else if (isVictory && Level.progressLevel == 29 && AccountState.StoryProgress < 6) {
			AccountState.StoryProgress = 6;
			UISceneManager.LoadIntro (StoryPart.Episode7);
		} else
			base.ShowMainMenu (isVictory);
	}

	#region Stats

	int StarCount {
		get {
			//only used for editor tests
			if (StarCountOverride != -1) {
				return StarCountOverride;
			}
			var spawned = Elixir.spawned;
			var missed = Elixir.spawned - Elixir.taken;
			// Stars come from the spawned elixir that was not taken, with looser limits below
			// level 5. With 20 spawned and 15 taken, 5 are missed: that gives 2 stars on level 3
			// (5 > max(3, 2)) but 1 star on level 6 (5 > max(4, 4)). With nothing spawned, every
			// test fails and the result is 3.
			if (Level.progressLevel < 5) {
				if (missed > spawned * 0.5f) {
					return 0;
				}
				if (missed > Mathf.Max(6, spawned * 0.30f)) {
					return 1;
				}
				if (missed > Mathf.Max(3, spawned * 0.10f)) {
					return 2;
				}
				return 3;
			}
			if (missed > spawned * 0.5f) {
				return 0;
			}
			if (missed > Mathf.Max(4, spawned * 0.20f)) {
				return 1;
			}
			if (missed > Mathf.Max(2, spawned * 0.05f)) {
				return 2;
			}
			return 3;
		}
	}
	#endregion

	#region Victory
	protected override void OnEnemyDeath (Enemy enemy) {
		base.OnEnemyDeath (enemy);
		if (isTutorial) {
			if (killed < totalCount) {
				// In the tutorial only the final kill drops anything: it always drops elixir and
				// coins, and the tap hint is pinned to that enemy.
				enemy.customRates = new BaseDropRate[]{};
				return;
			}
			enemy.customRates = new BaseDropRate[] { new BaseDropRate (DropType.Elixir, 1), new BaseDropRate (DropType.Coins, 1) };
			elixirTapPlace.AddComponent<UIFollowTarget> ().InitStatic (enemy.cachedTransform, Vector2.zero);
		}
	}

	protected override void OnAllEnemiesDead () {
		if (isTutorial) {
			// Tutorial victory waits for the Elixir section, which calls base.OnAllEnemiesDead
			// when it closes.
			StartCoroutine ("ShowTutorialBlock", TutorailStage.Elixir);
		} else {
			base.OnAllEnemiesDead ();
		}
	}

	protected override void OnLevelFinished () {
		base.OnLevelFinished ();
		Analytics.Receive ("Levels:VictoryBonus", Level.ShortPrefix, victoryInfo.bonus);
		victoryInfo.starCount = StarCount;
		int oldStars = AccountState.GetStars (Level.progressLevel);
		int newStars = victoryInfo.starCount;
		// Bonuses are paid only when the rating improves. First reaching 2 stars pays (level / 10
		// + 1) × 100 with integer division, so level 14 pays 200.
		if (newStars > oldStars) {
			AccountState.SetStars (Level.progressLevel, newStars);
			if (newStars > 1 && oldStars < 2) {
				victoryInfo.starBonus [1] = new Cash ((Level.progressLevel / 10 + 1) * 100, 0);
			}
			if (newStars > 2 && oldStars < 3) {
				victoryInfo.starBonus [2] = new Cash (0, 1);
			}
			foreach (var starBonus in victoryInfo.starBonus) {
				if (starBonus != null) {
					AccountState.Cash += starBonus;
					Analytics.Receive ("Levels:Stars", Level.ShortPrefix, starBonus);
				}
			}
		}
		QuestManager.OnFinishLevel (Level.progressLevel);
		// Only winning the furthest unlocked level unlocks the next one and reports newly opened
		// skills.
		if (Level.progressLevel == AccountState.LevelProgress) {
			AccountState.LevelProgress++;
			Menu.levelCentered = false;
			Analytics.Energy ("MissionOpen:Ice:Levels", AccountState.LevelProgress.ToString ("00"));
			Analytics.Energy ("MissionWin", Level.ShortPrefix);
			foreach (var skill in Skills.GetNewSkills (AccountState.LevelProgress)) {
				victoryInfo.openedSkills.Add (skill);
			}
			Skills.CheckIfOpenNew ();
		}
	}

	void OnEnemySpawn (Enemy enemy) {
		spawned++;
		CheckScan (enemy);
	}

	public void CheckScan (Enemy enemy) {
		// A scan happens once per enemy type across sessions, never in the tutorial or for bosses,
		// and only on the levels HasNewEnemy names.
		if (isTutorial || IsScanned (enemy.type) || EnumHelper.GetClass (enemy.type) == MobClass.Boss || !HasNewEnemy) {
			return;
		}
		// The type is marked as scanned before the coroutine starts, so another spawn of the same
		// type does not trigger it again.
		Scan (enemy.type);
		StartCoroutine (ShowScanner (enemy));
	}

	IEnumerator ShowScanner (Enemy enemy) {
		NGUITools.SetLayer (enemy.gameObject, LayerMask.NameToLayer ("Highlight"));
		if (enemy.type == MobType.FlyEgg) {
			yield return new WaitForSeconds (1.5f); //egg has delayed movement start
		} else if (enemy.type == MobType.Screamer) {
			yield return new WaitForSeconds (1.5f + 346 / enemy.Speed);
		} else {
			// The wait scales inversely with speed: speed 50 waits 200 / 50 = 4 s.
			yield return new WaitForSeconds (200f / enemy.Speed); //wait for enemy to get in known territory
		}
		tutorialMainCameraEffect.enabled = true;
		yield return StartCoroutine (TimeManager.ChangeTimeSlowly (0.01f, 0.6f));
		GameMenu.instance.scanner.Show (enemy);
	}
	#endregion

	#region Tutorial
	protected override void OnStartWave (Wave wave) {
		base.OnStartWave (wave);
		if (isTutorial) {
			switch (currentWave) {
			case 1:
				StartCoroutine ("ShowTutorialBlock", TutorailStage.Tap);
				break;
			case 2:
				StartCoroutine ("ShowTutorialBlock", TutorailStage.Fireball);
				break;
			}
		}
	}

	protected override string GetInfoText () {
		if (isBoss) {
			return "Boss!!!";
		}
		return base.GetInfoText ();
	}

	public enum TutorailStage {
		Tap, Fireball, Elixir
	}
	IEnumerator ShowTutorialBlock (TutorailStage stage) {
		// Blocks are indexed by TutorailStage value, so the blocks array must be ordered Tap,
		// Fireball, Elixir.
		var block = blocks [(int)stage];
		yield return new WaitForSeconds (block.delay);
		tutorialMainCameraEffect.enabled = true;
		fire.StopFire ();
		var wasBlocked = UIBlocker.blocked;
		// Only the Fireball and Elixir stages block UI, and the earlier blocked state is restored
		// afterwards.
		if (stage > 0) {
			UIBlocker.Block ();
		}
		powersBlock.SetActive (stage == TutorailStage.Fireball);
		block.section.SetActive (true);
		yield return StartCoroutine (TimeManager.ChangeTimeSlowly (0.05f, 0.6f));
		if (stage == TutorailStage.Fireball) {
			Fireball.waitForTutorialFireball = true;
			// Polls each frame until Fireball.waitForTutorialFireball is cleared; the other stages
			// wait for OnClickAction instead.
			while (Fireball.waitForTutorialFireball) {
				yield return null;
			}
		} else {
			yield return StartCoroutine ("WaitForTutorialAction");
		}
		UIBlocker.blocked = wasBlocked;
		// Fire was stopped on entry, so it resumes only if the button is still held.
		if (Input.GetMouseButton (0) && !UIBlocker.blocked) {
			fire.StartFire ();
		}
		tutorialMainCameraEffect.enabled = false;
		block.section.SetActive (false);
		TimeManager.ResetTime ();
		if (stage == TutorailStage.Elixir) {
			yield return new WaitForSeconds (1.5f);
			base.OnAllEnemiesDead();
		}
	}

	/// <summary>
	/// Both flags read false when no LevelGameManager is the instance; boss levels are 9, 19 and
	/// 29.
	/// </summary>
	public static bool isTutorial {
		get {
			return Instance != null && Level.progressLevel == 0;
		}
	}
	public static bool isBoss {
		get {
			return Instance != null && (Level.progressLevel == 9 || Level.progressLevel == 19 || Level.progressLevel == 29);
		}
	}

	public static bool IsScanned (MobType type) {
		// The scanned state lives in PlayerPrefs under "Scanned" plus the type name, so it
		// persists between sessions.
		return PlayerPrefs.HasKey ("Scanned" + type);
	}

	public static void Scan (MobType type) {
		PlayerPrefs.SetInt ("Scanned" + type, 1);
	}

	public static bool HasNewEnemy {
		get {
			// Only levels 1, 2, 7, 9, 13, 17 and 22 can have a new enemy, and only while that type
			// is still unscanned.
			return Level.progressLevel == 1 && !IsScanned (MobType.Scorpion)
            || Level.progressLevel == 1 && !IsScanned (MobType.ScorpionCapral)
            || Level.progressLevel == 1 && !IsScanned (MobType.Kamikadze)
			|| Level.progressLevel == 2 && !IsScanned (MobType.Snake)
			|| Level.progressLevel == 7 && !IsScanned (MobType.Golem)
			|| Level.progressLevel == 9 && !IsScanned (MobType.FlyEgg)
			|| Level.progressLevel == 13 && !IsScanned (MobType.Screamer)
			|| Level.progressLevel == 17 && !IsScanned (MobType.Breeder)
			|| Level.progressLevel == 22 && !IsScanned (MobType.Catapult);
		}
	}
	#endregion
}
