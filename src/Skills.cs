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
		var list = Resources.Load<SkillList>("Skills");
		foreach (var skill in list.playerWeapons) Add(skill);
		foreach (var skill in list.powers) Add(skill);
		foreach (var skill in list.weapons) Add(skill);
		foreach (var skill in list.skills) Add(skill);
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
	/// Pays the next level from the account and adds it.
	/// </summary>
	public static void Upgrade(string id) {
		Feature feature = all[id];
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
		return all.Values.OfType<Skill>().Where(skill => skill.levelProgress == progress);
	}

	/// <summary>
	/// Marks as new every open skill of the shop's lists not bought and not marked before.
	/// </summary>
	public static void CheckIfOpenNew() {
		foreach (var skill in weaponSkills.Concat(powerSkills).Concat(baseSkills).Select(Get)) {
			if (!skill.IsLocked && !skill.IsUsable && PlayerPrefs.GetInt("new_" + skill.id, 0) == 0) {
				PlayerPrefs.SetInt("new_" + skill.id, 1);
			}
		}
	}
}
