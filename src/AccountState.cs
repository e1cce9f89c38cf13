using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's account, kept in PlayerPrefs. A new account owns the rifle (equipped), the
/// fireball in power slot 0, and some starting cash; Skills gives the starter skills level 1.
/// </summary>
public static class AccountState {
	public const string StarterWeapon = "rifle";
	public const string StarterPower = "fireball";

	/// <summary>
	/// The level after which each plain mob has been met, in MobType order from Scorpion to
	/// Breeder.
	/// </summary>
	static readonly int[] mobLevels = { 0, 2, 7, 13, 22, 17 };

	static Cash cash;

	/// <summary>
	/// The live balance: AddCrystal on it is saved too. Gains are added to Analytics.Income.
	/// </summary>
	public static Cash Cash {
		get {
			if (cash == null) {
				cash = new Cash(PlayerPrefs.GetFloat("gold", 500), PlayerPrefs.GetFloat("crystal", 10));
			}
			return cash;
		}
		set {
			Analytics.Income += new Cash(Mathf.Max(0, value.gold - Cash.gold), Mathf.Max(0, value.crystal - Cash.crystal));
			cash = new Cash(value.gold, value.crystal);
			PlayerPrefs.SetFloat("gold", cash.gold);
			PlayerPrefs.SetFloat("crystal", cash.crystal);
		}
	}

	public static string WeaponId {
		get { return PlayerPrefs.GetString("weapon", StarterWeapon); }
		set { PlayerPrefs.SetString("weapon", value); }
	}

	/// <summary>
	/// Null for an empty slot.
	/// </summary>
	public static string GetPower(int slot) {
		string id = PlayerPrefs.GetString("power" + slot, slot == 0 ? StarterPower : "");
		return id == "" ? null : id;
	}

	public static void SetPower(string id, int slot) {
		PlayerPrefs.SetString("power" + slot, id ?? "");
	}

	/// <summary>
	/// Slots 0 to UnlockedPowers can hold powers.
	/// </summary>
	public static int UnlockedPowers {
		get { return PlayerPrefs.GetInt("unlockedPowers", 0); }
		set { PlayerPrefs.SetInt("unlockedPowers", value); }
	}

	public static bool IsLocked(int slot) {
		return slot > UnlockedPowers;
	}

	public static int LevelProgress {
		get { return PlayerPrefs.GetInt("levelProgress", 0); }
		set { PlayerPrefs.SetInt("levelProgress", value); }
	}

	public static int GetStars(int level) {
		return PlayerPrefs.GetInt("stars" + level, 0);
	}

	public static void SetStars(int level, int stars) {
		PlayerPrefs.SetInt("stars" + level, stars);
	}

	public static int TotalStars {
		get {
			int total = 0;
			for (int i = 0; i <= LevelProgress; i++) {
				total += GetStars(i);
			}
			return total;
		}
	}

	public static TutorialStageEnum TutorialStage {
		get { return (TutorialStageEnum)PlayerPrefs.GetInt("tutorialStage", 0); }
		set { PlayerPrefs.SetInt("tutorialStage", (int)value); }
	}

	public static int StoryProgress {
		get { return PlayerPrefs.GetInt("storyProgress", 0); }
		set { PlayerPrefs.SetInt("storyProgress", value); }
	}

	public static bool IsSoundEnabled {
		get { return PlayerPrefs.GetInt("sound", 1) == 1; }
		set { PlayerPrefs.SetInt("sound", value ? 1 : 0); }
	}

	public static bool IsMusicEnabled {
		get { return PlayerPrefs.GetInt("music", 1) == 1; }
		set { PlayerPrefs.SetInt("music", value ? 1 : 0); }
	}

	public static bool IsDoubleCoinsActiveForever {
		get { return PlayerPrefs.GetInt("doubleCoinsForever", 0) == 1; }
	}

	public static bool IsDoubleCoinsActive {
		get { return IsDoubleCoinsActiveForever || Util.Now < PlayerPrefs.GetInt("doubleCoinsUntil", 0); }
	}

	/// <summary>
	/// Forever, or for one day from now.
	/// </summary>
	public static void BuyDoubleCoins(bool forever) {
		if (forever) {
			PlayerPrefs.SetInt("doubleCoinsForever", 1);
		} else {
			PlayerPrefs.SetInt("doubleCoinsUntil", Util.Now + 24 * 3600);
		}
	}

	/// <summary>
	/// Real money spent, in the packages' prices.
	/// </summary>
	public static float Spent {
		get { return PlayerPrefs.GetFloat("spent", 0); }
		set { PlayerPrefs.SetFloat("spent", value); }
	}

	public static bool IsActive(PowerUp powerUp) {
		return PlayerPrefs.GetInt("powerUp" + powerUp, 0) == 1;
	}

	public static void ClearPowerUp(PowerUp powerUp) {
		PlayerPrefs.SetInt("powerUp" + powerUp, 0);
	}

	/// <summary>
	/// The plain mobs met in the levels won so far; the scorpion always.
	/// </summary>
	public static List<MobType> GetAvailableMobs() {
		var mobs = new List<MobType>();
		for (int i = 0; i < mobLevels.Length; i++) {
			if (i == 0 || LevelProgress > mobLevels[i]) {
				mobs.Add((MobType)i);
			}
		}
		return mobs;
	}
}
