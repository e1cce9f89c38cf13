using UnityEngine;
using Xunit;

public class CampaignTests {
	const string level = @"{ ""progressLevel"": 3, ""caption"": ""Test"", ""waves"": [ { ""packs"": [
		{ ""prefab"": ""Scorpion"", ""formation"": ""Wedge"", ""size"": 1, ""width"": 1, ""delay"": 2 },
		{ ""prefab"": ""Snake"", ""formation"": ""Wedge"", ""size"": 1, ""width"": 1, ""delay"": 2 } ] } ] }";

	[Fact]
	public void CampaignLevelIsWon() {
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		Host.Setup();
		AccountState.LevelProgress = 3;
		var gold = AccountState.Cash.gold;
		QuestTests.Win(level);
		Engine.Run(5);

		Assert.Equal(4, AccountState.LevelProgress);
		Assert.True(AccountState.Cash.gold > gold);
		Host.Send("Continue", "OnClick", null);
		Engine.Run(3);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
