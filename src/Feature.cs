/// <summary>
/// One upgradable value with its own level, saved by Skills. Level 0 holds the base value; Balance
/// holds the values under the id and the price of each next level under "id.gold" and
/// "id.crystals".
/// </summary>
public class Feature {
	public string id;
	public string description;

	public int Level {
		get { return Skills.Level(id); }
	}

	/// <summary>
	/// One level per cost entry.
	/// </summary>
	public int MaxLevel {
		get { return Balance.GetMaxLevel(id + "." + Balance.GoldSuffix) + 1; }
	}

	public bool IsMaxLevel {
		get { return Level >= MaxLevel; }
	}

	/// <summary>
	/// The price of the next level, nothing at max level.
	/// </summary>
	public Cash NextCost {
		get { return IsMaxLevel ? new Cash() : Balance.GetCost(id, Level); }
	}

	/// <summary>
	/// The skill a feature belongs to: "psy.area" gives psy, "towers" gives towers.
	/// </summary>
	public static Skill GetSkill(string id) {
		return Skills.Get(id.Split('.')[0]);
	}
}
