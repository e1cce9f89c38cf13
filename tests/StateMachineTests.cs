using System.Collections.Generic;
using System.Linq;
using FiniteStateMachine;
using UnityEngine;
using Xunit;

public class StateMachineTests {
	[Fact]
	public void TriggersMoveBetweenStatesInOrder() {
		var log = new List<string>();
		var go = false;
		State S(string name) {
			return State.WithName(name).AddEntryActions(() => log.Add("enter " + name)).AddCurrentActions(() => log.Add(name))
				.AddExitActions(() => log.Add("exit " + name));
		}
		var m = new StateMachine(S("a").AddTriggers(Trigger.WithName("ev").ToState("b"), Trigger.WithName("c").ToState("c").WithCondition(() => go)),
			S("b").AddTriggers(Trigger.WithName("back").ToState("a").WithCondition(() => true).And(() => go)), S("c"));
		m.AddGlobalTrigger(Trigger.WithName("reset").ToState("a"));

		m.Update();
		Assert.Equal(new[] { "enter a", "a" }, log);
		// An event fires its trigger once; pushing it twice before an update counts once.
		m.PushEvent("ev");
		m.PushEvent("ev");
		log.Clear();
		m.Update();
		Assert.Equal(new[] { "a", "exit a", "enter b" }, log);
		Assert.Equal("b", m.CurrentStateName);
		m.Update();
		Assert.Equal("b", m.CurrentStateName);
		// A condition is checked every update; And needs both.
		go = true;
		m.Update();
		Assert.Equal("a", m.CurrentStateName);
		m.Update();
		Assert.Equal("c", m.CurrentStateName);
		// A global trigger leaves any state, and re-enters the state it is in.
		m.PushEvent("reset");
		m.Update();
		m.PushEvent("reset");
		log.Clear();
		m.Update();
		Assert.Equal(new[] { "a", "exit a", "enter a" }, log);
		// Triggers put before others win; a removed trigger no longer fires.
		m["a"].AddTriggersBefore(Trigger.WithName("first").ToState("b").WithCondition(() => true));
		m.Update();
		Assert.Equal("b", m.CurrentStateName);
		m.PushEvent("reset");
		m.Update();
		m["a"].RemoveTrigger("first").RemoveTrigger("c");
		m.Update();
		Assert.Equal("a", m.CurrentStateName);
	}

	static Enemy Prefab(MobType type) {
		Host.Setup();
		return Enemy.MobTypeToPrefab(type);
	}

	[Fact]
	public void FormationsSpawnAsManyAsTheirSize() {
		Engine.Reset();
		var scorpion = Prefab(MobType.Scorpion);
		foreach (var type in System.Enum.GetValues(typeof(Formation.Type)).Cast<Formation.Type>())
			for (var size = 1; size <= scorpion.maxFormationCount; size++)
				for (var width = 1; width <= 3; width++) {
					var spawns = Formation.SpawnFormation(scorpion, type, size, width);
					Assert.Equal(Formation.Size(type, size, width), spawns.Count);
					// In delay order, and on the lines the creature walks.
					Assert.Equal(spawns.OrderBy(s => s.delay).Select(s => s.delay), spawns.Select(s => s.delay));
					Assert.All(spawns, s => Assert.InRange(Mathf.Abs(s.line), 0, WorldRoot.H / 2));
				}
		// The wedge's middle leads, the inverted one's tips do.
		float Delay(Formation.Type type, float line) {
			return Formation.SpawnFormation(scorpion, type, 2, 1).First(s => s.line == line).delay;
		}
		Assert.True(Delay(Formation.Type.Wedge, 0) < Delay(Formation.Type.Wedge, 120));
		Assert.True(Delay(Formation.Type.InvertedWedge, 0) > Delay(Formation.Type.InvertedWedge, 120));
		// A single never takes the line the one before it took.
		var line = Formation.SpawnFormation(scorpion, Formation.Type.Center, 0, 0)[0].line;
		Assert.Equal(0, line);
		for (var i = 0; i < 20; i++)
			Assert.NotEqual(line, line = Formation.SpawnFormation(scorpion, Formation.Type.Single, 0, 0)[0].line);
	}

	[Fact]
	public void WaveAndLevelSums() {
		Engine.Reset();
		var scorpion = Prefab(MobType.Scorpion);
		var golem = Prefab(MobType.Golem);
		var wave = ScriptableObject.CreateInstance<Wave>();
		wave.packs.Add(new Wave.WavePack { prefab = scorpion, formation = Formation.Type.Wedge, size = 1, width = 2, delay = 4 });
		wave.packs.Add(new Wave.WavePack { prefab = golem, formation = Formation.Type.Single, delay = 6 });
		Assert.Equal(7, wave.Count);
		// Packs' delays plus the way across at the packs' mean speed: 10 + 800 * 2 / (60 + 30).
		Assert.Equal(10 + 1600f / 90, wave.Duration, 3);
		Assert.Equal((6 * 20 + 120) / wave.Duration, wave.HPS, 3);
		var info = new Dictionary<MobType, EnemyInfo>();
		wave.FillInfo(info);
		Assert.Equal(new[] { 7, 1 }, new[] { info[MobType.Scorpion].maxCount, info[MobType.Golem].maxCount });

		var level = ScriptableObject.CreateInstance<ProgressLevel>();
		level.waves = new[] { wave, wave };
		level.waveInterval = 5;
		level.complexity = 2;
		Assert.Equal(14, level.Count);
		Assert.Equal(2 * wave.Duration + 5, level.Duration, 3);
		Assert.Equal(2 * wave.HPS, level.HPS, 3);
		// Coins at 0.3 and elixir at 0.2 a creature unless it says otherwise.
		level.drop = 1.5f;
		Assert.Equal(2 * 1.5f * (6 * 10 + 40) * 0.3f, level.FillReward(), 3);
		Assert.Equal(14 * 0.2f, level.FillElixir(), 3);
	}
}
