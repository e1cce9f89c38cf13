/*
 * Tests of scene changes and sound: loading behind the loading screen, story parts, music carried
 * across scenes, and the pool of audio players with its ids, group limits and pause. Start gives
 * each test a new account past the tutorial and returns the list that the engine log and the audio
 * manager's logging write into, so tests can check the sounds played by name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneFlowTests {
	// A new account past the tutorial in the scene; the sounds played are logged.
	internal static List<string> Start(string scene) {
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		Host.Setup();
		UIBlocker.Unblock();
		AccountState.TutorialStage = TutorialStageEnum.Finished;
		Host.Load(scene);
		var log = new List<string>();
		// The log is hooked up after the scene loads, so it holds only what happens from here on.
		Engine.onLog = log.Add;
		Object.FindObjectOfType<AudioManager>().logging = true;
		return log;
	}

	static AudioSource[] Players() {
		// These audio sources make up the pool that AudioManager plays through, and their count
		// grows when every one is busy.
		return GameObject.Find("Players").GetComponents<AudioSource>();
	}

	static int Playing() {
		return Players().Count(p => p.isPlaying);
	}

	[Fact]
	public void SceneLoadsBehindLoadingScreen() {
		Start("MainMenu");
		var scenes = Object.FindObjectOfType<UISceneManager>();
		// The global pause, the delayed action and the 10 s sound are set up before the load so
		// the test can show that the load clears them.
		TimeManager.GlobalPause(true);
		var late = false;
		Exec.Do(0.5f, () => late = true);
		AudioManager.Play(AudioClip.Create("long", 10));
		UISceneManager.LoadGame(Host.ReadLevel(QuestTests.level5));
		Engine.Step();
		Assert.True(scenes.loadingRoot.activeSelf);
		Assert.StartsWith("[00d5fe]Tips:[-] ", scenes.tipsLabel.text);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, Playing());
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Engine.Run(3);
		Assert.False(late);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.True(PrepareManager.finished);
		Assert.False(scenes.loadingRoot.activeSelf);
		// With true, the Movement scene loads at once, without a frame being stepped.
		UISceneManager.LoadGame(ScriptableObject.CreateInstance<MovementLevel>(), true);
		Assert.Equal("Movement", Application.loadedLevelName);
	}

	[Fact]
	public void StoryPartsLeadToTutorialAndMenu() {
		Start("MainMenu");
		UISceneManager.LoadIntro(StoryPart.Intro, true);
		Engine.Step();
		var intro = Object.FindObjectOfType<Intro>();
		Assert.Equal(new[] { true, false }, intro.parts.Take(2).Select(p => p.activeSelf));
		Host.Send("Next", "OnClick", null);
		var frames = intro.parts[0].transform;
		// Next moves the first part from its first frame to its second.
		Assert.Equal(new[] { false, true, false }, Enumerable.Range(0, 3).Select(i => frames.GetChild(i).gameObject.activeSelf));
		Engine.Run(12);
		Assert.Equal(0, LevelGameManager.Level.progressLevel);
	}

	[Fact]
	public void FirstWinOfEpisodeEndPlaysNextEpisode() {
		Start("MainMenu");
		AccountState.LevelProgress = 4;
		QuestTests.Win(QuestTests.level5);
		Host.Send("Continue", "OnClick", null);
		Engine.Run(2);
		Assert.True(GameObject.Find("Episode2").activeSelf);
		Assert.Equal(1, AccountState.StoryProgress);
		Host.Send("Skip", "OnClick", null);
		Engine.Run(2);
		Assert.Equal(MainMenuState.Planets, Menu.state);
		Assert.NotNull(GameObject.Find("Planets"));
	}

	[Fact]
	public void EachSceneGetsItsMusicChain() {
		Start("MainMenu");
		var music = Object.FindObjectOfType<MusicPlayer>();
		Engine.Run(2);
		Assert.Equal("menu_intro", music.activeMusic.clip.name);
		Engine.Run(30);
		Assert.True(music.activeMusic.isPlaying && music.activeMusic.loop);

		UISceneManager.LoadIntro(StoryPart.Episode1, true);
		Engine.Run(2);
		var time = music.activeMusic.time;
		UISceneManager.LoadMenu(MainMenuState.Start, true);
		Engine.Run(2);
		Assert.Equal("menu_intro", music.activeMusic.clip.name);
		// The menu music carries on across the intro and back, about 2 s further along, instead of
		// starting over.
		Assert.InRange(music.activeMusic.time, time + 1.9f, time + 2.1f);

		AudioManager.MusicOff();
		Assert.False(music.activeMusic.isPlaying || music.buffer.isPlaying);
		AudioManager.MusicOn();
		Engine.Run(2);
		Assert.True(music.activeMusic.isPlaying);
		// The only 4 in the level text is its progress level, so the replacement gives level 9,
		// which plays the boss intro.
		Host.StartLevel(Host.ReadLevel(QuestTests.level5.Replace("4", "9")));
		Engine.Run(2);
		Assert.Equal("boss_intro", music.activeMusic.clip.name);
	}

	[Fact]
	public void SoundsPlayPauseAndStop() {
		var log = Start("MainMenu");
		var clip = AudioClip.Create("roar", 1);
		var id = AudioManager.Play(clip);
		AudioManager.PlayShot(clip);
		Assert.Equal(new[] { "Play: roar", "Play shot: roar" }, log);
		AudioManager.StopById(id);
		Assert.Equal(0, Playing());

		AudioManager.Play(clip);
		AudioManager.SoundOff();
		Assert.Equal(0, Playing());
		// While sound is off, Play returns -1 instead of an id.
		Assert.Equal(-1, AudioManager.Play(clip));
		AudioManager.SoundOn();
		AudioManager.Play(clip);
		UISceneManager.LoadMenu(MainMenuState.Start, true);
		Assert.Equal(0, Playing());
	}

	[Fact]
	public void GroupSlotsAndPoolRules() {
		Start("MainMenu");
		var clip = AudioClip.Create("roar", 1);
		// Two golem attacks at once; a third waits until one ends.
		Assert.True(AudioManager.Play(clip, SoundGroup.AttackGolem) > 0);
		Assert.True(AudioManager.Play(clip, SoundGroup.AttackGolem) > 0);
		Assert.Equal(-1, AudioManager.Play(clip, SoundGroup.AttackGolem));
		// The pool of five grows.
		var ids = Enumerable.Range(0, 4).Select(i => AudioManager.Play(clip)).ToList();
		// Two golem attacks and four plain plays need six players, one more than the pool's five.
		Assert.Equal(6, Players().Length);
		Engine.Run(1.2f);
		// After 1.2 s the 1 s clips are over, so the group has room again and a finished player is
		// reused.
		Assert.True(AudioManager.Play(clip, SoundGroup.AttackGolem) > 0);
		// A finished player is reused under a new id: its old id no longer stops it.
		Assert.Equal(6, Players().Length);
		ids.ForEach(AudioManager.StopById);
		Assert.Equal(1, Playing());
		// Paused players stay reserved past their end.
		ids.ForEach(i => AudioManager.Play(clip));
		Engine.Run(0.5f);
		AudioManager.PauseSounds();
		Engine.Run(1);
		AudioManager.Play(clip);
		AudioManager.Play(clip);
		// At the pause, the four sounds and the golem attack, each 0.5 s into its 1 s clip, stay
		// held; only one player is free, so the second new play adds a seventh.
		Assert.Equal(7, Players().Length);
		Assert.Equal(2, Playing());
		AudioManager.ResumeSounds();
		Assert.Equal(7, Playing());
	}

	[Fact]
	public void ClickAndCreatureSoundsPlay() {
		var log = Start("MainMenu");
		Host.Add<UIClickSound>("Buy", null).soundType = UISound.Purchase;
		Host.Add<UIClickSound>("Tab", null);
		Host.Send("Buy", "OnClick", null);
		Host.Send("Tab", "OnClick", null);
		// Buy plays the purchase sound it was given, and Tab, left at its default, plays
		// click_minor.
		Assert.Equal(new[] { "Play shot: purchase", "Play shot: click_minor" }, log);

		Host.StartLevel(Host.ReadLevel(QuestTests.level5));
		Engine.Run(20);
		Assert.Contains("Play shot: Scorpion_attack", log);
		Assert.Contains("Skipped shot: Scorpion_attack for AttackScorpion", log);
		Host.Touch(new Vector3(-248, 0));
		Engine.Run(1);
		Assert.Contains("Play shot: Scorpion_hit", log);
	}

	[Fact]
	public void AudioTestPlaysAtItsRate() {
		var log = Start("MainMenu");
		Host.Add<AudioTest>("AudioTest", null).clips = new[] { AudioClip.Create("beep", 0.5f) };
		Engine.Run(3);
		// A 0.5 s clip played over 3 s is expected to be logged four to six times.
		Assert.InRange(log.Count(l => l == "Play: beep"), 4, 6);
	}
}
