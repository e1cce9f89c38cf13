/*
 * Holds inspector-set weapon, acceleration, level and skill settings, and on Awake calls
 * AccountState.GetPower with zero, discarding the result.
 */
using UnityEngine;

[System.Serializable]
public class SkillLevels
{
	public int damage = 1;
	public int knockback = 1;
}

public class Simulation : MonoBehaviour
{
	public PlayerFireSystem fire;
	
	public WeaponType weaponType;

	public float acceleration = 30f;

	public int level = 1;

    public SkillLevels skillLevels = new SkillLevels();

    void Awake()
    {
        AccountState.GetPower(0);
    }
}
