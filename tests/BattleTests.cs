using System.Collections.Generic;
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

	/// <summary>
	/// A level of that many golems on the middle line, one behind another.
	/// </summary>
	internal static string Golems(int count) {
		var pack = @"{ ""prefab"": ""Golem"", ""formation"": ""Center"", ""delay"": 1 }";
		return @"{ ""progressLevel"": 3, ""caption"": ""Test"", ""waves"": [ { ""packs"": [ "
			+ string.Join(", ", Enumerable.Repeat(pack, count)) + " ] } ] }";
	}

	/// <summary>
	/// Each weapon set on the account fires one shot at the front golem of a file of three: the
	/// sniper's bullet goes through all three and the laser's beam stops at the first, each hit
	/// taking the weapon's damage (double when critical); the rockets' blast takes all three, its
	/// damage falling by a fifth as it grows; the shotgun's eight fractions share its damage.
	/// </summary>
	[Fact]
	public void EveryWeaponHitsAsItsFileSays() {
		foreach (var (id, damage, hit) in new[] { ("sniper", 50f, 3), ("laser", 20f, 1), ("rockets", 60f, 3), ("shotgun", 5f, 1) }) {
			Arm(id, 9);
			var golems = Enemy.all.OrderBy(e => e.transform.position.x).ToArray();
			var hits = golems.Select(g => new List<float>()).ToArray();
			// A finger held for one frame fires one shot.
			Host.Touch(golems[0].transform.position);
			for (var i = 0; i < 45; i++) {
				var hp = golems.Select(g => g.hp).ToArray();
				Engine.Step();
				Host.Release();
				for (var g = 0; g < 3; g++)
					if (golems[g].hp < hp[g])
						hits[g].Add(hp[g] - golems[g].hp);
			}
			Assert.Equal(hit, hits.Count(h => h.Count > 0));
			Assert.All(hits.Take(hit), h => Assert.NotEmpty(h));
			Assert.All(hits.SelectMany(h => h), h => Assert.True(h / damage is >= 0.8f and <= 1 or >= 1.6f and <= 2, id + " " + h));
		}
	}

	/// <summary>
	/// A new account armed with the weapon, and the file of three golems played that many seconds.
	/// </summary>
	static void Arm(string id, float seconds) {
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		Random.InitState(1);
		Host.Setup();
		AccountState.WeaponId = id;
		Host.StartLevel(Host.ReadLevel(Golems(3)));
		Engine.Run(seconds);
	}

	/// <summary>
	/// The sniper's bullet, spent in the golems near the ship, stops just past them while its
	/// trail fades.
	/// </summary>
	[Fact]
	public void SpentBulletStopsPastItsLastHit() {
		Arm("sniper", 30);
		var last = Enemy.all.Max(e => e.transform.position.x);
		Host.Touch(Enemy.all[0].transform.position);
		Engine.Step();
		Host.Release();
		Engine.Run(0.2f);
		var bullet = Object.FindObjectsOfType<SniperBullet>().Single();
		Assert.False(bullet.head.enabled);
		Assert.InRange(bullet.transform.position.x, last, last + 150);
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
