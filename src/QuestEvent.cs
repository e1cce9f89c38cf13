/// <summary>
/// What happened, passed to every quest's Update: a campaign level was won.
/// </summary>
public class QuestEvent {
	public readonly int level;

	public QuestEvent(int level) {
		this.level = level;
	}
}
