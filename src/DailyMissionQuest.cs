using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Win an open mission again for gold or crystals (the text id is the DailyMissionSubType).
/// </summary>
public class DailyMissionQuest : BaseDailyQuest, IMissionQuest {
	static readonly int[] stages = { 0, 3600, 4 * 3600 };

	public DailyMissionQuest() {
		Level = Random.Range(1, Mathf.Clamp(AccountState.LevelProgress, 2, 30));
		TextId = Random.Range(0, 2);
		StartQuest();
	}

	public DailyMissionQuest(uint id) : base(id) {
	}

	public int Level {
		get { return (int)parameters[4]; }
		set { parameters[4] = value; }
	}

	protected override int[] Stages { get { return stages; } }

	public override QuestType Type { get { return QuestType.DailyMission; } }

	public override Cash Reward {
		get { return (DailyMissionSubType)TextId == DailyMissionSubType.Gold ? new Cash(100 * (Stage + 1), 0) : new Cash(0, Stage + 1); }
	}

	public override string Objective { get { return string.Format("Win mission {0} again", Level + 1); } }

	/// <summary>
	/// Winning the mission completes it and queues the next stage's quest.
	/// </summary>
	public override void Update(List<BaseQuest> newQuests, QuestEvent questEvent) {
		if (!IsActive || questEvent.level != Level) return;
		Status = QuestStatus.Completed;
		var next = new DailyMissionQuest();
		next.SetNextStage(Stage, CreateTime);
		newQuests.Add(next);
	}

	protected override List<PrefsParameterType> GetParameterSpecs() {
		return AddParameters(base.GetParameterSpecs(), INT);
	}
}
