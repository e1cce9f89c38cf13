using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Every skill and feature, one shared object per id, with levels saved in PlayerPrefs. The
/// starter skills begin at level 1; everything else at 0.
/// </summary>
public static class Skills {
	public static readonly string[] weaponSkills = { "rifle", "minigun", "shotgun", "sniper", "rockets", "laser" };
	public static readonly string[] powerSkills = { "fireball", "lightning", "bolt", "psy", "shockwave", "armageddon" };
	public static readonly string[] baseSkills = { "life", "mana", "towers" };

	static readonly string[] starters = { AccountState.StarterWeapon, AccountState.StarterPower, "life", "mana" };
	static readonly Dictionary<string, Feature> all = new Dictionary<string, Feature>();

	static Skills() {
		Add(new PlayerWeapon { id = "rifle", caption = "Rifle", description = "A reliable automatic rifle.",
			damageSpec = 0.3f, speedSpec = 0.5f, knockSpec = 0.3f });
		Add(new PlayerWeapon { id = "minigun", caption = "Minigun", description = "A storm of light bullets.", levelProgress = 3,
			interval = 0.08f, knockback = 5, bulletSpread = 5, ability = WeaponAbility.Spread,
			damageSpec = 0.2f, speedSpec = 0.9f, knockSpec = 0.2f });
		Add(new PlayerWeapon { id = "shotgun", caption = "Shotgun", description = "A cone of shot at close range.", levelProgress = 6,
			interval = 0.6f, speed = 1200, knockback = 40, ability = WeaponAbility.Spread,
			damageSpec = 0.6f, speedSpec = 0.3f, knockSpec = 0.8f });
		Add(new PlayerWeapon { id = "sniper", caption = "Sniper Rifle", description = "Slow, heavy shots through several foes.", levelProgress = 10,
			interval = 0.8f, speed = 3000, knockback = 20, penetration = 2, ability = WeaponAbility.Penetration,
			damageSpec = 0.8f, speedSpec = 0.2f, knockSpec = 0.5f });
		Add(new PlayerWeapon { id = "rockets", caption = "Rockets", description = "Rockets that burst where you aim.", levelProgress = 15,
			interval = 1f, speed = 800, knockback = 60, penetration = 3, ability = WeaponAbility.Splash,
			damageSpec = 0.9f, speedSpec = 0.2f, knockSpec = 0.9f });
		Add(new PlayerWeapon { id = "laser", caption = "Laser", description = "An instant beam.", levelProgress = 20, premium = true,
			interval = 0.15f, speed = 5000, knockback = 0, penetration = 1, ability = WeaponAbility.Penetration,
			damageSpec = 0.7f, speedSpec = 0.8f, knockSpec = 0.1f });

		Add(new Power { id = "fireball", caption = "Fireball", description = "Drop fire on a spot.", manaCost = 30,
			features = new[] { F("fireball.count", "More fireballs per cast."), F("fireball.area", "A wider blast.") } });
		Add(new Power { id = "lightning", caption = "Lightning", description = "A bolt that jumps from foe to foe.", levelProgress = 2, manaCost = 40,
			features = new[] { F("lightning.count", "More jumps."), F("lightning.shock", "A longer shock.") } });
		Add(new Power { id = "bolt", caption = "Bolt", description = "Rows of rockets across the field.", levelProgress = 5, manaCost = 40,
			features = new[] { F("bolt.count", "More rows."), F("bolt.knockback", "A harder push.") } });
		Add(new Power { id = "psy", caption = "Psy Attack", description = "A field that freezes foes.", levelProgress = 8, manaCost = 50,
			features = new[] { F("psy.damage", "Stronger freezing shots."), F("psy.area", "A wider field.") } });
		Add(new Power { id = "shockwave", caption = "Shockwave", description = "Waves that push every foe back.", levelProgress = 12, manaCost = 60,
			features = new[] { F("shockwave.count", "More waves."), F("shockwave.knockback", "A harder push.") } });
		Add(new Power { id = "armageddon", caption = "Armageddon", description = "Hits every foe on the field.", levelProgress = 18, premium = true, manaCost = 90,
			features = new[] { F("armageddon.extraMobs", "A heavier blast.") } });

		Add(new Skill { id = "life", caption = "Armor", description = "More life for the ship." });
		Add(new Skill { id = "mana", caption = "Energy", description = "More mana for powers." });
		Add(new Weapon { id = "towers", caption = "Towers", description = "Turrets that fire by themselves.", levelProgress = 4, interval = 0.5f,
			features = new[] { F("towers.additional", "One more tower.") } });
		Add(new Weapon { id = "blaster", caption = "Blaster", description = "The scout ship's gun.", interval = 0.15f });
	}

	static Feature F(string id, string description) {
		return new Feature { id = id, description = description };
	}

	static void Add(Skill skill) {
		all[skill.id] = skill;
		foreach (var feature in skill.features) {
			all[feature.id] = feature;
		}
	}

	public static Skill Get(string id) {
		return all[id] as Skill;
	}

	/// <summary>
	/// The saved level of a skill or feature id.
	/// </summary>
	public static int Level(string id) {
		return PlayerPrefs.GetInt("level_" + id, System.Array.IndexOf(starters, id) < 0 ? 0 : 1);
	}

	/// <summary>
	/// Pays the next level from the account and adds it; nothing at max level.
	/// </summary>
	public static void Upgrade(string id) {
		Feature feature = all[id];
		if (feature.IsMaxLevel) return;
		AccountState.Cash -= feature.NextCost;
		PlayerPrefs.SetInt("level_" + id, feature.Level + 1);
	}

	/// <summary>
	/// "new_id" is 1 while the skill is new and 2 once its details were seen.
	/// </summary>
	public static bool IsNew(string id) {
		return PlayerPrefs.GetInt("new_" + id, 0) == 1;
	}

	public static void SetTouched(string id) {
		PlayerPrefs.SetInt("new_" + id, 2);
	}

	/// <summary>
	/// True for a sub-feature such as "psy.area".
	/// </summary>
	public static bool IsFeature(string id) {
		return id.Contains(".");
	}

	public static IEnumerable<Skill> GetNewSkills(int progress) {
		return all.Values.OfType<Skill>().Where(skill => skill.levelProgress == progress).ToList();
	}

	/// <summary>
	/// Marks as new every open skill not bought and not marked before.
	/// </summary>
	public static void CheckIfOpenNew() {
		foreach (var skill in all.Values.OfType<Skill>()) {
			if (!skill.IsLocked && !skill.IsUsable && PlayerPrefs.GetInt("new_" + skill.id, 0) == 0) {
				PlayerPrefs.SetInt("new_" + skill.id, 1);
			}
		}
	}
}
