/// <summary>
/// A weapon, power or base skill. Level 0 means not bought yet; the first level is bought with
/// the level 0 cost.
/// </summary>
public class Skill : Feature {
	public string caption;
	/// <summary>
	/// The level progress that opens it; it can be bought earlier.
	/// </summary>
	public int levelProgress;
	public bool premium;
	public Feature[] features = new Feature[0];

	/// <summary>
	/// Not open by level progress yet and not bought: buying unlocks it early.
	/// </summary>
	public bool IsLocked {
		get { return Level == 0 && AccountState.LevelProgress < levelProgress; }
	}

	public bool IsUsable {
		get { return Level > 0; }
	}

	public bool IsPremium {
		get { return premium; }
	}

	public bool IsNew {
		get { return Skills.IsNew(id); }
	}
}
