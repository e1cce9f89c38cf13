using UnityEngine;

/// <summary>
/// A power cast from a slot for mana; its effect prefab is loaded by name ("Powers/id").
/// </summary>
public class Power : Skill {
	public float manaCost;

	public float ManaCost {
		get { return manaCost; }
	}

	public GameObject EffectPrefab {
		get { return Resources.Load<GameObject>("Powers/" + id); }
	}
}
