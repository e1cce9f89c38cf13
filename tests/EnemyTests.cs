using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests {
	// A level of one wave, on an account that has seen the egg (its scanner would stop time).
	static void Start(int level, string packs, string extra = "") {
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		Random.InitState(level);
		Host.Setup();
		AccountState.LevelProgress = 30;
		PlayerPrefs.SetInt("ScannedFlyEgg", 1);
		Host.StartLevel(Host.ReadLevel("{ \"progressLevel\": " + level + ", \"caption\": \"T\"" + extra + ", \"waves\": [ { \"packs\": [ " + packs + " ] } ] }"));
		BonusGenerator.ChangeDefaultRate(DropType.Coins, 1);
	}

	static string Pack(string prefab, string formation = "Center") {
		return "{ \"prefab\": \"" + prefab + "\", \"formation\": \"" + formation + "\", \"delay\": 1 }";
	}

	static Enemy[] Alive(MobType type) {
		return Enemy.all.Where(e => !e.IsDead && e.type == type).ToArray();
	}

	static int Drops() {
		return BonusGenerator.instance.GetComponentsInChildren<Drop>().Length;
	}

	static void Shoot(Enemy enemy) {
		for (var i = 0; i < 150 && !enemy.IsDead; i++) {
			Host.Touch(enemy.transform.position);
			Engine.Step();
		}
		Host.Release();
	}

	[Fact]
	public void WalkersAndRangedOnesHitTheShipAndDropWhenKilled() {
		// A scorpion bites at the ship front, a screamer screams where it unfolded, a catapult
		// throws rocks from near 60% of the width: each blow takes its Str.
		foreach (var type in new[] { MobType.Scorpion, MobType.Screamer, MobType.Catapult }) {
			Start(11, Pack(type.ToString()));
			Engine.Run(22);
			var enemy = Alive(type).Single();
			var x = enemy.transform.position.x;
			var lost = Base.instance.maxLife - Base.instance.life;
			Assert.True(lost > 0 && lost % enemy.Str == 0);
			Engine.Run(2);
			Assert.Equal(x, enemy.transform.position.x);
			Assert.InRange(x, type == MobType.Scorpion ? -250 : -80, type == MobType.Scorpion ? -240 : 270);
			// Knockback pushes it back against its Con.
			enemy.ApplyDamage(1, 30, Vector3.right);
			Assert.Equal(x + 30 / enemy.Con, enemy.transform.position.x, 3);
			// Killed at the top edge, it throws its drops no higher than the edge.
			enemy.transform.position += Vector3.up * (WorldRoot.Top - 10 - enemy.transform.position.y);
			Shoot(enemy);
			Engine.Run(0.5f);
			Assert.True(enemy.IsDead && Drops() > 0);
			Engine.Run(0.5f);
			Assert.All(BonusGenerator.instance.GetComponentsInChildren<Drop>(), d => Assert.True(d.transform.localPosition.y <= WorldRoot.Top, type + " " + d.transform.localPosition));
		}
	}

	[Fact]
	public void BreederReleasesKamikadzeAndTheRandomOneIsAnnounced() {
		Start(11, Pack("Breeder"), ", \"randomEnemyPrefab\": \"Kamikadze\", \"randomEnemyInterval\": 20");
		Base.instance.life = Base.instance.maxLife = 10000;
		int kamikadze = 0, hits = 0;
		float pointed = 0, came = 0;
		var splat = false;
		for (var i = 0; i < 30 * 16; i++) {
			var life = Base.instance.life;
			Engine.Step();
			if (pointed == 0 && GameObject.Find("Pointer(Clone)") != null)
				pointed = Time.time;
			if (came == 0 && Enemy.all.Any(e => e.name.Contains("Kamikadze,")))
				came = Time.time;
			kamikadze = Mathf.Max(kamikadze, Enemy.all.Count(e => e.name.StartsWith("Kamikadze of")));
			if (life - Base.instance.life == 20)
				hits++;
			splat |= GameObject.Find("Splat") != null;
		}
		Assert.Equal(1.5f, came - pointed, 1);
		Assert.Equal(3, kamikadze);
		Assert.True(hits > 0 && splat);
		// Those that reached the ship dropped nothing; one shot down drops (its own coin rate,
		// like the default above, made certain).
		Assert.Equal(0, Drops());
		var last = Alive(MobType.Kamikadze).OrderBy(e => e.transform.position.x).Last();
		BonusGenerator.SetRate(last.customRates, DropType.Coins, 1);
		Shoot(last);
		Engine.Run(0.5f);
		Assert.True(Drops() > 0);
	}

	static Enemy Boss(int level, MobType type) {
		// A small drop multiplier: the boss's few coins are split into more parts than they make.
		Start(level, Pack(type.ToString(), "Single"), ", \"drop\": 0.017");
		Base.instance.life = Base.instance.maxLife = 100000;
		Engine.Run(3.5f);
		Assert.Equal("Boss!!!", GameMenu.instance.infoLabel.text);
		Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.isPlaying && a.GetComponent<MusicPlayer>() != null && a.clip.name == "boss_loop");
		return Alive(type).Single();
	}

	/// <summary>
	/// Kills the boss and its creatures: the victory comes 6 s after the last is gone.
	/// </summary>
	static void Win(Enemy boss) {
		for (var i = 0; i < 300 && !boss.IsDead; i++) {
			boss.ApplyDamage(boss.MaxHp / 4);
			Engine.Step();
		}
		foreach (var e in Enemy.all.ToArray())
			e.ApplyDamage(1000);
		Engine.Run(0.2f);
		var dead = Time.time;
		while (!GameMenu.instance.victory.gameObject.activeSelf && Time.time < dead + 20)
			Engine.Step();
		Assert.InRange(Time.time - dead, 6, 10);
		// The drops left are collected: each coin part shows what it adds, none less than nothing.
		var taken = Object.FindObjectOfType<HUDRoot>().GetComponentsInChildren<UILabel>().Select(l => l.text).ToList();
		Assert.DoesNotContain(taken, t => t.StartsWith("+-"));
	}

	[Fact]
	public void FlyBossFliesInShootsTeleportsAndLaysEggs() {
		var fly = Boss(9, MobType.FlyBoss);
		while (!fly.InState("idle"))
			Engine.Step();
		Assert.Equal(250, fly.transform.position.x, 0);
		var spots = new HashSet<Vector3>();
		var blows = new HashSet<float>();
		bool eggs = false, flash = false;
		for (var i = 0; i < 30 * 12; i++) {
			var life = Base.instance.life;
			Engine.Step();
			spots.Add(fly.transform.position);
			blows.Add(life - Base.instance.life);
			eggs |= Alive(MobType.FlyEgg).Length > 0;
			flash |= GameObject.Find("EggFlash") != null;
		}
		Assert.True(spots.Count > 3 && eggs && flash);
		// The shots of its two guns land together, for its Str each; an egg bursts for the egg's.
		Assert.Equal(new[] { 0, 2 * fly.Str, 30 }, blows.OrderBy(b => b));
		// Its life bar follows its hp, but not while it teleports.
		while (fly.InState("teleport"))
			Engine.Step();
		fly.ApplyDamage(200);
		Assert.Equal(0.154f + 0.846f * fly.hp / fly.MaxHp, GameMenu.instance.waveProgress.value, 3);
		Assert.True(fly.hp < fly.MaxHp && GameMenu.instance.bossIcon.gameObject.activeSelf);
		Win(fly);
	}

	[Fact]
	public void WormRisesShootsAlongItsPathsAndRegenerates() {
		var worm = Boss(19, MobType.WormBoss);
		Assert.True(worm.InState("birth"));
		Engine.Run(2);
		Assert.True(worm.InState("idle"));
		var bullets = 0;
		var life = Base.instance.life;
		for (var i = 0; i < 30 * 14; i++) {
			Engine.Step();
			bullets = Mathf.Max(bullets, Alive(MobType.WormBullet).Length);
		}
		// Three bullets an attack, each on its own path into the ship.
		Assert.Equal(3, bullets);
		Assert.Equal(3, Enemy.all.Where(e => e.type == MobType.WormBullet).Select(e => e.transform.position.y).Distinct().Count());
		Assert.True(Base.instance.life < life);
		worm.ApplyDamage(400);
		var hp = worm.hp;
		Engine.Run(10);
		Assert.InRange(worm.hp, hp + 100, worm.MaxHp);
		Win(worm);
	}

	[Fact]
	public void RepeatSpawnBringsItsWaveUntilTheBossDiesAndCoinsStop() {
		var worm = Boss(19, MobType.WormBoss);
		var minions = worm.GetComponentInChildren<BossRepeatSpawn>();
		var coins = new List<float>();
		minions.onStartWave += w => coins.Add(BonusGenerator.instance.defaultRates.First(r => r.type == DropType.Coins).probability);
		Engine.Run(26);
		Assert.Equal(4, coins.Count);
		Assert.Equal(Alive(MobType.Scorpion).Length, 3 * coins.Count);
		// From wave wavesWithMoney on coins no longer drop.
		Assert.Equal(new float[] { 1, 1, 0, 0 }, coins);
		worm.ApplyDamage(worm.MaxHp);
		Engine.Run(20);
		Assert.Equal(4, coins.Count);
	}

	[Fact]
	public void FrogBitesSpawnsCallsAndHealsOnItsMinions() {
		var frog = Boss(29, MobType.FrogBoss);
		Assert.True(frog.InState("birth"));
		int children = 0, called = 0;
		for (var i = 0; i < 30 * 50; i++) {
			Engine.Step();
			children = Mathf.Max(children, Alive(MobType.FrogMonster).Length);
			called = Mathf.Max(called, Enemy.all.Count(e => e.name.StartsWith("Kamikadze of")));
		}
		Assert.True(children >= 5 && called == 5);
		// Hurt, it drains the minions at the ship: each drained elixir turns as it flies, and is
		// gone once its particles have died, before the 2 s the frog gives it.
		frog.ApplyDamage(frog.MaxHp / 2);
		var hp = frog.hp;
		var minions = Alive(MobType.FrogMonster);
		var drains = new Dictionary<CFX_AutoRotate, float>();
		for (var i = 0; i < 30 * 25; i++) {
			Engine.Step();
			foreach (var drain in Object.FindObjectsOfType<CFX_AutoRotate>()) {
				drains.TryAdd(drain, Time.time);
				var age = Time.time - drains[drain];
				Assert.True(age < 1.6f);
				Assert.Equal(age * 90, drain.transform.eulerAngles.z, 1);
			}
		}
		Assert.True(drains.Count > 0 && frog.hp > hp && minions.Any(e => e.hp < e.MaxHp));
		// Three minutes after it came it walks to the ship and bites.
		Assert.Equal(280, frog.transform.position.x);
		frog.spawnTime -= 180;
		var bites = 0;
		for (var i = 0; i < 30 * 20; i++) {
			var life = Base.instance.life;
			Engine.Step();
			if (life - Base.instance.life == frog.Str)
				bites++;
		}
		Assert.True(bites > 0 && frog.transform.position.x < 0);
		Win(frog);
	}
}
