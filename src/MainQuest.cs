using System.Collections.Generic;

/// <summary>
/// The story chain: win the last mission of an episode. Each one won opens the next.
/// </summary>
public class MainQuest : BaseQuest, IMissionQuest {
	static readonly int[] levels = { 4, 9, 14, 19, 24, 29 };

	/// <summary>
	/// Starts at the first episode end not yet reached.
	/// </summary>
	public MainQuest() : this(System.Array.FindIndex(levels, level => level >= AccountState.LevelProgress)) {
	}

	MainQuest(int stage) {
		TextId = stage < 0 ? levels.Length - 1 : stage;
		Level = levels[TextId];
		Status = QuestStatus.Active;
	}

	public MainQuest(uint id) : base(id) {
	}

	public int Level {
		get { return (int)parameters[0]; }
		set { parameters[0] = value; }
	}

	public override NPC NPC { get { return NPC.Center; } }

	public override QuestType Type { get { return QuestType.MainQuest; } }

	public override Cash Reward { get { return new Cash(100 * (TextId + 1), TextId + 1); } }

	public override string Objective { get { return string.Format("Win mission {0}", Level + 1); } }

	public override string EventPrefix { get { return "Main:" + (TextId + 1); } }

	public override void Update(List<BaseQuest> newQuests, QuestEvent questEvent) {
		if (!IsActive || questEvent.level < Level) return;
		Status = QuestStatus.Completed;
		if (TextId + 1 < levels.Length) {
			newQuests.Add(new MainQuest(TextId + 1));
		}
	}

	protected override List<PrefsParameterType> GetParameterSpecs() {
		return AddParameters(base.GetParameterSpecs(), INT);
	}
}
