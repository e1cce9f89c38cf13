/*
 * Daily quest to destroy a count of one mob kind, chosen from the mobs the account has met. Each
 * active Update adds the pool size FillCount gives for that mob in the current level. Reaching the
 * target completes the quest and queues a new one for the next stage.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Destroy a number of one kind of mob; every won level adds all of that kind the level holds.
/// </summary>
public class DailyKillMobQuest : BaseDailyQuest, IProgressQuest {
	static readonly int[] stages = { 0, 2 * 3600, 6 * 3600 };

	public DailyKillMobQuest() {
		var mobs = AccountState.GetAvailableMobs();
		// The integer upper bound is exclusive, so any index can be picked; the list always holds
		// the scorpion.
		Mob = mobs[Random.Range(0, mobs.Count)];
		Target = 30;
		Killed = 0;
		StartQuest();
	}

	public DailyKillMobQuest(uint id) : base(id) {
	}

	MobType Mob {
		get { return (MobType)(int)parameters[4]; }
		set { parameters[4] = (int)value; }
	}

	int Target {
		get { return (int)parameters[5]; }
		set { parameters[5] = value; }
	}

	int Killed {
		get { return (int)parameters[6]; }
		set { parameters[6] = value; }
	}

	public float Progress {
		// For example, 12 of 30 gives 0.4; the value is capped at 1.
		get { return Mathf.Clamp01((float)Killed / Target); }
	}

	protected override int[] Stages { get { return stages; } }

	public override QuestType Type { get { return QuestType.DailyKillMob; } }

	/// <summary>
	/// Stage 0 pays 150 gold; stage 2 pays 450.
	/// </summary>
	public override Cash Reward { get { return new Cash(150 * (Stage + 1), 0); } }

	public override string Objective { get { return string.Format("Destroy {0} of {1} ({2}/{0})", Target, Mob, Killed); } }

	public override void Update(List<BaseQuest> newQuests, QuestEvent questEvent) {
		if (!IsActive) return;
		var info = new Dictionary<MobType, EnemyInfo>();
		BaseGameManager.level.FillCount(info);
		EnemyInfo mobInfo;
		if (info.TryGetValue(Mob, out mobInfo)) {
			Killed += mobInfo.maxCount;
		}
		if (Killed < Target) return;
		Status = QuestStatus.Completed;
		var next = new DailyKillMobQuest();
		next.SetNextStage(Stage, CreateTime);
		newQuests.Add(next);
	}

	protected override List<PrefsParameterType> GetParameterSpecs() {
		// These three INT specs back parameters 4 to 6 (mob, target, killed), in that order.
		return AddParameters(base.GetParameterSpecs(), INT, INT, INT);
	}
}
