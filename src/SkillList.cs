using UnityEngine;

/// <summary>
/// The skill definitions that Skills serves, loaded from Resources ("Skills"), one list per kind.
/// </summary>
public class SkillList : ScriptableObject {
	public PlayerWeapon[] playerWeapons = new PlayerWeapon[0];
	public Power[] powers = new Power[0];
	public Weapon[] weapons = new Weapon[0];
	public Skill[] skills = new Skill[0];
}
