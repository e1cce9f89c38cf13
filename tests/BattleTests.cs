using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests {
	// A file of snakes and a file of golems that the ship is left to face.
	const string level = @"{ ""progressLevel"": 3, ""caption"": ""Test"", ""waveInterval"": 3, ""waves"": [
		{ ""packs"": [ { ""prefab"": ""Snake"", ""formation"": ""Wedge"", ""size"": 1, ""width"": 4, ""delay"": 2 },
			{ ""prefab"": ""Scorpion"", ""formation"": ""Wedge"", ""size"": 0, ""width"": 1, ""delay"": 2 } ] },
		{ ""packs"": [ { ""prefab"": ""Golem"", ""formation"": ""Wedge"", ""size"": 1, ""width"": 3, ""delay"": 2 },
			{ ""prefab"": ""Golem"", ""formation"": ""Wedge"", ""size"": 1, ""width"": 3, ""delay"": 2 } ] } ] }";

	static void Start(float crystals) {
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		Host.Setup();
		AccountState.LevelProgress = 3;
		AccountState.Cash = new Cash(500, crystals);
		Host.StartLevel(Host.ReadLevel(level));
	}

	static void RunUntilDead() {
		for (var i = 0; i < 90 && Base.instance.life > 0; i++)
			Engine.Run(1);
		Engine.Run(1);
	}

	[Fact]
	public void ShipIsRevivedForCrystalsOrLost() {
		Start(10);
		RunUntilDead();
		Assert.Equal(0, Time.timeScale);
		Assert.False(GameMenu.instance.fireSystem.enabled);
		Assert.Equal("Revive 3(crystal)", MenuTests.Text("ReviveWindow/Title"));
		Assert.InRange(int.Parse(MenuTests.Text("ReviveWindow/Countdown")), 1, 10);
		var hp = Enemy.all.Where(e => !e.IsDead).Sum(e => e.hp);

		Host.Send("Revive", "OnClick", null);
		Assert.Equal("Confirm", MenuTests.Text("AlertWindow/Caption"));
		Host.Send("Buy", "OnClick", null);
		Assert.Equal(7, AccountState.Cash.crystal);
		Assert.Equal(Base.instance.maxLife, Base.instance.life, 0);
		Assert.True(Enemy.all.Where(e => !e.IsDead).Sum(e => e.hp) < hp);
		Assert.True(Time.timeScale > 0);

		// The next revive costs one more; with too few crystals the alert offers the shop.
		RunUntilDead();
		Assert.Equal("Revive 4(crystal)", MenuTests.Text("ReviveWindow/Title"));
		AccountState.Cash.AddCrystal(-5);
		Host.Send("Revive", "OnClick", null);
		Assert.Equal("Not enough resources", MenuTests.Text("AlertWindow/Caption"));
		Host.Send("Buy", "OnClick", null);
		Assert.NotNull(GameObject.Find("ResourceWindow"));
		Host.Send("Close", "OnClick", null);
		Assert.Equal(2, AccountState.Cash.crystal);
		Assert.Equal(0, Base.instance.life);

		// The countdown runs out: the defeat screen counts what was collected.
		Engine.Run(16);
		Assert.True(GameMenu.instance.defeat.activeSelf);
		Assert.Equal(((int)BonusGenerator.gathered.gold).ToString(), MenuTests.Text("Defeat/CollectedGold"));
		Host.Send("Continue", "OnClick", null);
		Engine.Run(3);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void PauseStopsTimeAndSounds() {
		Start(10);
		// Losing focus pauses while the ship walks in with its sound.
		Engine.Run(1);
		var players = GameObject.Find("Players").GetComponents<AudioSource>();
		Assert.Contains(players, p => p.isPlaying);
		Host.Send("GameMenu", "OnApplicationPause", true);
		Assert.Equal(0, Time.timeScale);
		Assert.DoesNotContain(players, p => p.isPlaying);
		var time = Time.time;
		Engine.Run(2);
		Assert.Equal(time, Time.time);

		Host.Send("Resume", "OnClick", null);
		Assert.Equal(1, Time.timeScale);
		Assert.Contains(players, p => p.isPlaying);
		Host.Send("Pause", "OnClick", null);
		Host.Send("Exit", "OnClick", null);
		Engine.Run(3);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void CheatMenuSetsSpeedAndEndsTheLevel() {
		Start(10);
		Engine.Run(5);
		Host.Send("Pause", "OnClick", null);
		// The frames counted during play show in the pause menu.
		Assert.Equal("30.00 FPS", GameObject.Find("Fps").GetComponent<UILabel>().text);
		Host.Send("DoubleSpeed", "OnClick", null);
		Assert.Equal(2, Time.timeScale);
		Assert.False(GameObject.Find("PauseMenu"));

		Host.Send("Pause", "OnClick", null);
		Host.Send("Win1", "OnClick", null);
		Engine.Run(10);
		Assert.True(GameMenu.instance.victory.gameObject.activeSelf);
		Assert.Equal(1, AccountState.GetStars(3));
		Assert.Equal(4, AccountState.LevelProgress);
	}
}
