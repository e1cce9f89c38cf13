using UnityEngine;

/// <summary>
/// A power cast from a slot for mana; its effect prefab is loaded by name ("Powers/id").
/// </summary>
public class Power : Skill {
	public float manaCost;

	/// <summary>
	/// Spell Power halves the cost.
	/// </summary>
	public float ManaCost {
		get { return manaCost * (Base.IsActive(PowerUp.SpellPower) ? 0.5f : 1f); }
	}

	public GameObject EffectPrefab {
		get { return Resources.Load<GameObject>("Powers/" + id); }
	}
}
