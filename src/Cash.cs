/// <summary>
/// An amount of both currencies. The operators make new objects; only AddCrystal changes this one.
/// </summary>
public class Cash {
	public float gold;
	public float crystal;

	public Cash() {
	}

	public Cash(float gold, float crystal) {
		this.gold = gold;
		this.crystal = crystal;
	}

	public static Cash operator +(Cash a, Cash b) {
		return new Cash(a.gold + b.gold, a.crystal + b.crystal);
	}

	public static Cash operator -(Cash a, Cash b) {
		return new Cash(a.gold - b.gold, a.crystal - b.crystal);
	}

	public bool Has(Cash cost) {
		return gold >= cost.gold && crystal >= cost.crystal;
	}

	public void AddCrystal(float amount) {
		crystal += amount;
		// The account's own balance is saved again after the change.
		if (this == AccountState.Cash) {
			AccountState.Cash = this;
		}
	}

	string Gold { get { return (int)gold + "(gold)"; } }

	string Crystal { get { return (int)crystal + "(crystal)"; } }

	/// <summary>
	/// NGUI text with icon tokens; an empty amount shows as gold, e.g. "0(gold)".
	/// </summary>
	public override string ToString() {
		if (gold != 0 && crystal != 0) {
			return Gold + " " + Crystal;
		}
		return crystal != 0 ? Crystal : Gold;
	}

	/// <summary>
	/// Gold on the first line and crystals on the second; a zero part is left out.
	/// </summary>
	public string ToTwoLineStringColored() {
		string g = gold != 0 ? "[F9D82F]" + Gold + "[-]" : "";
		string c = crystal != 0 ? "[00D5FE]" + Crystal + "[-]" : "";
		return g + (g != "" && c != "" ? "\n" : "") + c;
	}
}
