using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScoutingTests {
	// An ice rock and then a hard rock on the middle line; the world scrolls 100 units a second.
	const string level = @"{ ""type"": ""MovementLevel"", ""stage"": 1, ""selectedWaveCount"": 1, ""speed"": 100, ""complexity"": {0},
		""waveInterval"": 1, ""waves"": [ { ""packs"": [ { ""prefab"": ""IceRock"", ""formation"": ""Center"", ""delay"": 2 },
		{ ""prefab"": ""HardRock"", ""formation"": ""Center"", ""delay"": 2 } ] } ] }";

	static void Start(bool tutorialDone, string complexity = "1") {
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		Host.Setup();
		AccountState.Cash = new Cash(500, 10);
		if (tutorialDone)
			PlayerPrefs.SetInt("MovementTutorial", 1);
		Host.StartLevel(Host.ReadLevel(level.Replace("{0}", complexity)));
	}

	static float View { get { return Camera.main.transform.position.x; } }

	static Enemy Rock(MobType type) {
		return Enemy.all.FirstOrDefault(e => e.type == type && !e.IsDead);
	}

	[Fact]
	public void ScoutingLevelIsFlownToVictory() {
		Start(true);
		Assert.True(MovementGameManager.IsPaused);
		// The plane flies in; then the world scrolls at the level's speed.
		Engine.Run(3);
		Assert.False(MovementGameManager.IsPaused);
		Assert.InRange(View, 100, 160);
		// The run's chance of 0.2 crystals is shared among its ice rocks: here one.
		Assert.Equal(0.2f, BonusGenerator.GetRate(BonusGenerator.instance.defaultRates, DropType.Crystals, 0));
		// A finger in front of the plane shoots the ice rock: it leaves its elixir.
		Host.Touch(new Vector3(200, 0));
		Engine.Run(4);
		Host.Release();
		Assert.Null(Rock(MobType.IceRock));
		Assert.Equal(1, (int)Elixir.spawned);
		var hardRock = Rock(MobType.HardRock);
		Host.Touch(hardRock.transform.position - new Vector3(View, 0));
		Engine.Run(1);
		Host.Release();
		Assert.Equal(hardRock.MaxHp, hardRock.hp);
		// The thumb steers the plane up, over the hard rock's line.
		Thumb.Hold(0.8f);
		Engine.Run(1);
		Thumb.Lift();
		Assert.True(Base.Root.position.y > 150);
		Engine.Run(10);
		Assert.Equal(Base.instance.maxLife, Base.instance.life);
		// The plane flies off ahead of the stopped world; the victory has no stars.
		Assert.True(Base.Root.position.x > View);
		Assert.True(GameMenu.instance.victory.gameObject.activeSelf);
		Assert.False(GameMenu.instance.victory.starBlock.activeSelf);
		Assert.Equal("50(gold)", GameObject.Find("Bonus").GetComponent<UILabel>().text);
		Assert.Equal(Elixir.taken + "/1", GameObject.Find("Elixir").GetComponent<UILabel>().text);
		Assert.True(AccountState.Cash.gold >= 550);
	}

	[Fact]
	public void KamikadzeComeWithTheirSoundAndDropCoinsOnly() {
		Start(true, "1, \"randomEnemyPrefab\": \"Kamikadze\", \"randomEnemyInterval\": 4");
		var log = new List<string>();
		Engine.onLog = log.Add;
		var killed = 0;
		for (var i = 0; i < 30 * 12; i++) {
			Engine.Step();
			foreach (var kamikadze in Enemy.all.Where(e => e.type == MobType.Kamikadze && !e.IsDead).ToList()) {
				var elixir = Elixir.spawned;
				var drops = BonusGenerator.instance.GetComponentsInChildren<MovementDrop>().Length;
				kamikadze.ApplyDamage(kamikadze.hp);
				Assert.Equal(elixir, Elixir.spawned);
				Assert.True(BonusGenerator.instance.GetComponentsInChildren<MovementDrop>().Length > drops);
				killed++;
			}
		}
		Assert.True(killed > 1);
		Assert.DoesNotContain(log, l => l.StartsWith("Error"));
	}

	[Fact]
	public void CrashStopsTheWorldUntilRevived() {
		Start(true, "25");
		for (var i = 0; i < 20 && Base.instance.life > 0; i++)
			Engine.Run(1);
		Assert.True(MovementGameManager.IsPaused);
		var view = View;
		Engine.Run(4);
		Assert.Equal(view, View);
		Assert.True(TutorialTests.Shown("ReviveWindow"));
		Host.Send("Revive", "OnClick", null);
		Host.Send("Buy", "OnClick", null);
		Assert.Equal(Base.instance.maxLife, Base.instance.life);
		Assert.Equal(view - 320, Base.Root.position.x, 1);
		Engine.Run(3);
		Assert.False(MovementGameManager.IsPaused);
		Assert.True(View > view);
	}

	[Fact]
	public void TutorialRunsOnceOnNewAccount() {
		Start(false);
		Engine.Run(3);
		Host.Send("Tutorial0", "OnClick", null);
		Engine.Run(2);
		Host.Send("Tutorial1", "OnClick", null);
		// The tutorial's wave: its ice rock is shown apart until its block has been read.
		for (var i = 0; i < 30 && !TutorialTests.Shown("Tutorial2"); i++)
			Engine.Run(0.5f);
		var iceRock = Rock(MobType.IceRock);
		Assert.Equal(LayerMask.NameToLayer("Highlight"), iceRock.gameObject.layer);
		// The hint is put 290 units left of the rock as it shows; the rock comes on since.
		Assert.InRange(GameObject.Find("Tutorial2").transform.position.x - (iceRock.transform.position.x - View - 290), 0, 40);
		for (var i = 0; i < 30 && !TutorialTests.Shown("Tutorial3"); i++)
			Engine.Run(0.5f);
		Assert.Equal(LayerMask.NameToLayer("Enemy"), iceRock.gameObject.layer);
		Assert.InRange(GameObject.Find("Tutorial3").transform.position.x - (Rock(MobType.HardRock).transform.position.x - View - 290), 0, 40);
		Engine.Run(5);
		Assert.Equal(1, PlayerPrefs.GetInt("MovementTutorial"));

		Host.StartLevel(Host.level);
		Engine.Run(5);
		Assert.False(TutorialTests.Shown("Tutorial0"));
	}

	[Fact]
	public void SurvivalWavesGrowUntilDefeat() {
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		Host.Setup();
		// Scorpions and snakes have been met.
		AccountState.LevelProgress = 3;
		Host.Load("Survival");
		Engine.Run(0.5f);
		Assert.Equal(1, BaseGameManager.Complexity, 3);
		// The wave's packs come at the same strength; the first wave's packs last 30 s or more,
		// and once they are all out the next wave is 20% stronger, waiting for the field to be clear.
		Engine.Run(3);
		Assert.Equal(1, BaseGameManager.Complexity, 3);
		Base.instance.godMod = true;
		Engine.Run(40);
		Assert.Equal(1.2f, BaseGameManager.Complexity, 3);
		var count = Enemy.all.Count;
		Engine.Run(5);
		Assert.Equal(count, Enemy.all.Count);
		Assert.Equal("1", GameMenu.instance.levelProgress.text);
		Assert.All(Enemy.all, e => Assert.True(e.type == MobType.Scorpion || e.type == MobType.Snake));
		foreach (var enemy in Enemy.all.ToList())
			enemy.ApplyDamage(enemy.hp);
		Engine.Run(5);
		Assert.Equal("2", GameMenu.instance.levelProgress.text);
		Assert.Contains(Enemy.all, e => !e.IsDead);
		// There is no victory: the run ends when the ship falls and is not revived.
		Base.instance.godMod = false;
		for (var i = 0; i < 120 && !GameMenu.instance.defeat.activeSelf; i++)
			Engine.Run(1);
		Assert.True(GameMenu.instance.defeat.activeSelf);
		Assert.False(GameMenu.instance.victory.gameObject.activeSelf);
	}
}
