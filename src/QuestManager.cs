using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's quests. "quests" keeps "id:type" pairs and each quest keeps its own values; a new
/// account starts with the main, star and two daily quests. Callers that change the list save it
/// with Save.
/// </summary>
public static class QuestManager {
	public static List<BaseQuest> quests = Load();

	public static uint NewQuestId {
		get {
			int id = PlayerPrefs.GetInt("quest_next_id", 1);
			PlayerPrefs.SetInt("quest_next_id", id + 1);
			return (uint)id;
		}
	}

	public static IEnumerable<T> GetQuestsByType<T>() {
		return quests.OfType<T>();
	}

	/// <summary>
	/// Lets every quest see the won level, adds the quests they open and queues daily quests.
	/// </summary>
	public static void OnFinishLevel(int level) {
		var newQuests = new List<BaseQuest>();
		var questEvent = new QuestEvent(level);
		foreach (var quest in quests) {
			quest.Update(newQuests, questEvent);
		}
		quests.AddRange(newQuests);
		BaseDailyQuest.EnableDailyQuestsByTime();
		Save();
	}

	public static void Save() {
		PlayerPrefs.SetString("quests", string.Join(",", quests.Select(quest => quest.Id + ":" + (int)quest.Type)));
		foreach (var quest in quests) {
			quest.Save();
		}
	}

	static List<BaseQuest> Load() {
		string saved = PlayerPrefs.GetString("quests", null);
		if (saved == null) {
			quests = new List<BaseQuest> { new MainQuest(), new StarCollectQuest(), new DailyMissionQuest(), new DailyKillMobQuest() };
			Save();
			return quests;
		}
		var list = new List<BaseQuest>();
		foreach (var pair in saved.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries)) {
			var parts = pair.Split(':');
			var quest = BaseQuest.Load(uint.Parse(parts[0]), (QuestType)int.Parse(parts[1]));
			if (quest != null) {
				list.Add(quest);
			}
		}
		return list;
	}
}
