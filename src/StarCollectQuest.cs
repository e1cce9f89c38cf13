/*
 * Tracks the total star count against a saved target. Update completes the quest once the total
 * reaches that target. While the target is under 90, it then adds a new quest, whose constructor
 * picks the next target from the current total.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reach the next ten stars in total; each one done opens the next, up to all 90.
/// </summary>
public class StarCollectQuest : BaseQuest, IProgressQuest {
	public StarCollectQuest() {
		// Integer division: 23 stars gives (2 + 1) * 10 = 30, and exactly 30 stars gives 40, so
		// the target is always above the current total.
		Target = (AccountState.TotalStars / 10 + 1) * 10;
		Status = QuestStatus.Active;
	}

	public StarCollectQuest(uint id) : base(id) {
	}

	int Target {
		get { return (int)parameters[0]; }
		set { parameters[0] = value; }
	}

	public float Progress {
		get { return Mathf.Clamp01((float)AccountState.TotalStars / Target); }
	}

	public override NPC NPC { get { return NPC.Center; } }

	public override QuestType Type { get { return QuestType.StarCollect; } }

	public override Cash Reward { get { return new Cash(0, 5); } }

	public override string Objective { get { return string.Format("Collect {0} stars", Target); } }

	public override string EventPrefix { get { return "Stars:" + Target; } }

	public override void Update(List<BaseQuest> newQuests, QuestEvent questEvent) {
		if (!IsActive || AccountState.TotalStars < Target) return;
		Status = QuestStatus.Completed;
		if (Target < 90) {
			newQuests.Add(new StarCollectQuest());
		}
	}

	protected override List<PrefsParameterType> GetParameterSpecs() {
		return AddParameters(base.GetParameterSpecs(), INT);
	}
}
