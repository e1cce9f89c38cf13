using UnityEngine;
using Xunit;

public class CampaignTests {
	const string level = @"{ ""progressLevel"": 3, ""caption"": ""Test"", ""waves"": [ { ""packs"": [
		{ ""prefab"": ""Scorpion"", ""formation"": ""Wedge"", ""size"": 1, ""width"": 1, ""delay"": 2 },
		{ ""prefab"": ""Snake"", ""formation"": ""Wedge"", ""size"": 1, ""width"": 1, ""delay"": 2 } ] } ] }";

	[Fact]
	public void CampaignLevelIsWon() {
		Engine.Reset();
		Host.Setup();
		AccountState.LevelProgress = 3;
		var gold = AccountState.Cash.gold;
		Host.StartLevel(Host.ReadLevel(level));
		// The finger holds on the creatures at the ship, line by line.
		for (var i = 0; i < 30 && !GameMenu.instance.victory.gameObject.activeSelf; i++) {
			Host.Touch(new Vector3(-248, (i % 3 - 1) * 60));
			Engine.Run(2);
		}
		Host.Release();
		Engine.Run(5);

		Assert.True(GameMenu.instance.victory.gameObject.activeSelf);
		Assert.Equal(4, AccountState.LevelProgress);
		Assert.True(AccountState.Cash.gold > gold);
		Host.Send("Continue", "OnClick", null);
		Engine.Run(3);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
