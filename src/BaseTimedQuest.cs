using System.Collections.Generic;

/// <summary>
/// A quest that starts at StartAt (Util.Now seconds): until then an active one reads as
/// NotActiveByTime.
/// </summary>
public abstract class BaseTimedQuest : BaseQuest {
	public BaseTimedQuest(int startDelay) {
		StartAt = Util.Now + startDelay;
	}

	public BaseTimedQuest(uint id) : base(id) {
	}

	public int StartAt {
		get { return (int)parameters[0]; }
		set { parameters[0] = value; }
	}

	public override QuestStatus Status {
		get {
			var status = base.Status;
			return status == QuestStatus.Active && Util.Now < StartAt ? QuestStatus.NotActiveByTime : status;
		}
	}

	protected override List<PrefsParameterType> GetParameterSpecs() {
		return AddParameters(base.GetParameterSpecs(), INT);
	}
}
