using UnityEngine;

/// <summary>
/// The objects every scene holds and the first one keeps across scenes (AudioManager's
/// DontDestroyOnLoad): sound and music, and the scene loader with its loading screen, whose
/// coroutine has to outlive the scene it was started from. The loader holds the tutorial level.
/// </summary>
public static class Managers {
	// Level 0: one scorpion for the tap block, then a file of them for the fireball block.
	const string tutorial = @"{ ""progressLevel"": 0, ""caption"": ""Training"", ""waveInterval"": 3, ""waves"": [
		{ ""packs"": [ { ""prefab"": ""Scorpion"", ""formation"": ""Wedge"", ""size"": 0, ""width"": 1, ""delay"": 2 } ] },
		{ ""packs"": [ { ""prefab"": ""Scorpion"", ""formation"": ""Wedge"", ""size"": 1, ""width"": 1, ""delay"": 2 } ] } ] }";

	public static UISceneManager Build() {
		var root = Host.Obj("Managers", null);
		var audio = root.AddComponent<AudioManager>();
		audio.buttonClickMajor = Prefabs.Sound("click_major");
		audio.buttonClickMinor = Prefabs.Sound("click_minor");
		audio.purchaseSound = Prefabs.Sound("purchase");
		audio.unlockSound = Prefabs.Sound("unlock");
		audio.upgradeSound = Prefabs.Sound("upgrade");
		audio.notReady = Prefabs.Sound("not_ready");
		audio.musicPlayer = Host.Add<MusicPlayer>("Music", root.transform);
		audio.musicPlayer.activeMusic = audio.musicPlayer.gameObject.AddComponent<AudioSource>();
		audio.musicPlayer.buffer = audio.musicPlayer.gameObject.AddComponent<AudioSource>();
		audio.oneShotPlayer = Host.Add<AudioSource>("OneShot", root.transform);
		audio.playerPool = Host.Obj("Players", root.transform);

		var scenes = root.AddComponent<UISceneManager>();
		scenes.loadingRoot = Host.Obj("Loading", root.transform);
		scenes.tipsLabel = Ui.Label("Tips", scenes.loadingRoot.transform);
		scenes.fadeTween = Ui.Tween<TweenAlpha>(Ui.Sprite("Fade", scenes.loadingRoot.transform).gameObject);
		scenes.fadeTween.from = 0;
		scenes.loadingRoot.SetActive(false);
		scenes.tutorialLevel = (ProgressLevel)Host.ReadLevel(tutorial);
		return scenes;
	}
}
