/// <summary>
/// The title and description of each quest type, by text id.
/// </summary>
public class QuestData {
	/// <summary>
	/// Readonly, so the text entries cannot change once the table is built.
	/// </summary>
	public readonly string title;
	public readonly string description;

	/// <summary>
	/// Private, so only the table below creates instances.
	/// </summary>
	QuestData(string title, string description) {
		this.title = title;
		this.description = description;
	}

	/// <summary>
	/// Indexed by QuestType.
	/// </summary>
	static readonly QuestData[][] texts = {
		new[] {
			new QuestData("First Contact", "The ice is alive. Break through to the end of the first valley."),
			new QuestData("Valley Guardian", "Something big guards the end of the valley. Defeat it."),
			new QuestData("Moon Crossing", "Lead the ship across the frozen moon."),
			new QuestData("Moon Guardian", "Something big guards the moon. Defeat it."),
			new QuestData("Through the Rocks", "Find a way through the rock fields."),
			new QuestData("The Last Guardian", "Defeat the last guardian of the elixir."),
		},
		new[] { new QuestData("Star Hunter", "Collect elixir to earn stars.") },
		new[] {
			new QuestData("Gold Run", "The professor needs gold for his research. Win the mission again."),
			new QuestData("Crystal Run", "The professor needs crystals for his research. Win the mission again."),
		},
		new[] { new QuestData("Specimens", "The professor needs samples of a creature. Destroy enough of them.") },
	};

	/// <summary>
	/// The type's numeric value picks the row and textId picks the entry. A text id beyond its row
	/// throws IndexOutOfRangeException. The first row holds six entries, as many as MainQuest's
	/// episode ends.
	/// </summary>
	public static QuestData FindTexts(QuestType type, int textId) {
		return texts[(int)type][textId];
	}
}
