using UnityEngine;
using Xunit;

public class CampaignTests {
	const string level = @"{ ""progressLevel"": 2, ""caption"": ""Test"", ""waves"": [ { ""packs"": [
		{ ""prefab"": ""Scorpion"", ""formation"": ""Wedge"", ""size"": 1, ""width"": 1, ""delay"": 2 },
		{ ""prefab"": ""Snake"", ""formation"": ""Wedge"", ""size"": 1, ""width"": 1, ""delay"": 2 } ] } ] }";

	[Fact]
	public void CampaignLevelIsWon() {
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		Host.Setup();
		AccountState.LevelProgress = 2;
		LevelGameManager.Scan(MobType.Snake);
		var gold = AccountState.Cash.gold;
		QuestTests.Win(level);
		Engine.Run(5);

		Assert.Equal(3, AccountState.LevelProgress);
		Assert.True(AccountState.Cash.gold > gold);
		// The minigun opened is new in the shop; the scout ship's blaster is in no shop list.
		Assert.True(Skills.IsNew("minigun") && !Skills.IsNew("blaster"));
		Host.Send("Continue", "OnClick", null);
		Engine.Run(3);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// The map moves on to the level opened.
		Assert.Equal("[12BDE5]Level 04:[-] Frozen Shore", MenuTests.Text("LevelName"));
	}
}
