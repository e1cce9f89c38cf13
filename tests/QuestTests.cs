/*
 * Tests of quests on a new account in the main menu: saving and loading them through the player
 * prefs, filling the daily slots, completing and claiming a main quest by winning a level, and
 * moving daily quests through their stages. Win and Fight are also used by other test classes to
 * play a level through to its victory screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class QuestTests {
	internal const string level5 = @"{ ""progressLevel"": 4, ""caption"": ""Test"", ""waves"": [ { ""packs"": [
		{ ""prefab"": ""Scorpion"", ""formation"": ""Wedge"", ""size"": 1, ""width"": 1, ""delay"": 2 } ] } ] }";

	/// <summary>
	/// SceneFlowTests.Start resets the engine and the prefs, so the progress must be set after it.
	/// </summary>
	static void Start(int progress) {
		SceneFlowTests.Start("MainMenu");
		AccountState.LevelProgress = progress;
	}

	// The finger holds on the creatures line by line until the victory screen shows.
	internal static void Win(string json) {
		Host.StartLevel(Host.ReadLevel(json));
		Fight();
	}

	/// <summary>
	/// Fires on the three middle lines until the level started is won.
	/// </summary>
	internal static void Fight() {
		for (var i = 0; i < 30 && !GameMenu.instance.victory.gameObject.activeSelf; i++) {
			// i % 3 - 1 gives -1, 0, 1, so the touches cycle through y = -60, 0 and 60 at x =
			// -248, two seconds each, for at most 60 s.
			Host.Touch(new Vector3(-248, (i % 3 - 1) * 60));
			Engine.Run(2);
		}
		Host.Release();
		Assert.True(GameMenu.instance.victory.gameObject.activeSelf);
	}

	[Fact]
	public void QuestsComeBackAfterRestart() {
		Start(10);
		var kill = new DailyKillMobQuest();
		var main = new MainQuest();
		Assert.Equal(kill.Id + 1, main.Id);
		kill.Save();
		main.Save();
		// Exporting, wiping and importing the prefs shows that the quests come back from the saved
		// data alone.
		var saved = PlayerPrefs.Export();
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Import(saved);

		var loaded = (MainQuest)BaseQuest.Load(main.Id, QuestType.MainQuest);
		Assert.Equal(QuestStatus.Active, loaded.Status);
		Assert.Equal(14, loaded.Level);
		Assert.Equal(main.Title, loaded.Title);
		var daily = (DailyKillMobQuest)BaseQuest.Load(kill.Id, QuestType.DailyKillMob);
		Assert.Equal(QuestStatus.NotActiveByQueue, daily.Status);
		Assert.Equal(kill.Objective, daily.Objective);
		foreach (QuestType type in Enum.GetValues(typeof(QuestType)))
			Assert.False(string.IsNullOrEmpty(QuestData.FindTexts(type, 0).description));
	}

	[Fact]
	public void EarliestQueuedDailyQuestsFillThreeSlots() {
		Start(5);
		// StartAt falls by 10 s per index, so quests[4] was queued earliest and quests[1] latest.
		var quests = Enumerable.Range(0, 5).Select(i => new DailyMissionQuest { StartAt = Util.Now - 10 * i }).ToList();
		// One waits on its time: it takes a slot.
		quests[0].Status = QuestStatus.Active;
		quests[0].StartAt = Util.Now + 1000;
		QuestManager.quests = new List<BaseQuest>(quests);
		BaseDailyQuest.EnableDailyQuestsByTime();

		Assert.Equal(QuestStatus.NotActiveByTime, quests[0].Status);
		// quests[0], waiting on its time, holds one of the three slots, so only the two earliest,
		// quests[4] and quests[3], become active.
		Assert.Equal(new[] { false, false, false, true, true }, quests.Select(q => q.IsActive));
		Assert.True(quests[4].NeedNotify && quests[3].NeedNotify && !quests[2].NeedNotify);
		Assert.Equal(QuestStatus.NotActiveByQueue, quests[1].Status);
	}

	[Fact]
	public void WonLevelCompletesQuestAndRewardIsClaimed() {
		Start(4);
		AccountState.StoryProgress = 1;
		var main = new MainQuest();
		QuestManager.quests = new List<BaseQuest> { main };
		Win(level5);
		Assert.True(main.IsCompleted);
		Assert.Equal(9, ((MainQuest)QuestManager.quests[1]).Level);

		Host.Send("Continue", "OnClick", null);
		Engine.Run(3);
		Menu.OpenScreen(Menu.Screen.Quests);
		Assert.Contains("Done!", UnityEngine.Object.FindObjectOfType<Menu>().questsLabel.text);
		var cash = AccountState.Cash;
		Host.Send("Claim", "OnClick", null);
		Assert.Equal(cash.gold + 100, AccountState.Cash.gold);
		Assert.Equal(cash.crystal + 1, AccountState.Cash.crystal);
		Assert.DoesNotContain(main, QuestManager.quests);
		Assert.DoesNotContain(main.Id + ":", PlayerPrefs.GetString("quests", ""));
	}

	[Fact]
	public void DailyStagesAdvanceWrapAndReset() {
		Start(5);
		// Completes a mission quest at that stage, created that many seconds ago, and returns the
		// stage of the single quest it queues; that quest's StartAt must fall within 2 s before
		// now plus its stage's delay (0, 1 h or 4 h).
		int Next(int stage, int age) {
			var quest = new DailyMissionQuest { Status = QuestStatus.Active, StartAt = 0, Level = 3, Stage = stage, CreateTime = Util.Now - age };
			var added = new List<BaseQuest>();
			quest.Update(added, new QuestEvent(3));
			Assert.True(quest.IsCompleted);
			var next = (DailyMissionQuest)added.Single();
			Assert.InRange(next.StartAt - new[] { 0, 3600, 4 * 3600 }[next.Stage] - Util.Now, -2, 0);
			return next.Stage;
		}
		Assert.Equal(1, Next(0, 0));
		Assert.Equal(2, Next(1, 3600));
		// Stage 2 wraps to 0, and a stage-1 quest older than 4 h resets to 0 instead of going on
		// to 2.
		Assert.Equal(0, Next(2, 0));
		Assert.Equal(0, Next(1, 4 * 3600 + 1));
	}
}
