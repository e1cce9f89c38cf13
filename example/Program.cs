using System;
using System.IO;
using System.Linq;
using UnityEngine;

// Plays a script of steps, one per line, as a player on a device would:
//   load <Scene> | level <file.json> | touch <x> <y> | release | tap|press|unpress <Object> | run <seconds> | print
//   background (the app loses focus: OnApplicationPause)
//   stick <y> (the thumb holds the scouting joystick at height y, -1..1) | lift (the thumb leaves it)
//   A power: press <its button>, drag <x> <y> (as touch), drop [<Object>] (release over that UI object, e.g. Powers).
// Usage: dotnet run --project example -- <script> [--prefs <file>]
static class Program {
	static int Main(string[] args) {
		if (args.Length == 0) {
			Console.WriteLine("usage: <script> [--prefs <file>]");
			return 1;
		}
		var i = Array.IndexOf(args, "--prefs");
		var prefs = i >= 0 && i + 1 < args.Length ? args[i + 1] : null;
		if (prefs != null && File.Exists(prefs))
			PlayerPrefs.Import(File.ReadAllText(prefs));
		Engine.onLog = Console.WriteLine;
		Host.Setup();
		foreach (var raw in File.ReadAllLines(args[0])) {
			var line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			Console.WriteLine("> " + line);
			Play(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
		}
		if (prefs != null)
			File.WriteAllText(prefs, PlayerPrefs.Export());
		return 0;
	}

	static void Play(string[] s) {
		switch (s[0]) {
			case "load": Host.Load(s[1]); break;
			case "level": Host.StartLevel(Host.ReadLevel(File.ReadAllText(s[1]))); break;
			case "touch": case "drag": Host.Touch(new Vector3(F(s[1]), F(s[2]), 0)); break;
			case "release": Host.Release(); break;
			case "stick": Thumb.Hold(F(s[1])); break;
			case "lift": Thumb.Lift(); break;
			case "drop": Host.Drop(s.Length > 1 ? GameObject.Find(s[1]) : null); break;
			case "tap": Host.Send(string.Join(" ", s, 1, s.Length - 1), "OnClick", null); break;
			case "press": Host.Send(s[1], "OnPress", true); break;
			case "unpress": Host.Send(s[1], "OnPress", false); break;
			case "background": Host.Send("GameMenu", "OnApplicationPause", true); break;
			case "run": Engine.Run(F(s[1])); break;
			case "print": Print(); break;
			default: Console.WriteLine("unknown step: " + s[0]); break;
		}
	}

	static float F(string s) {
		return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
	}

	static void Print() {
		Console.WriteLine("  scene " + Application.loadedLevelName + ", time " + Time.time.ToString("0.0"));
		foreach (var music in UnityEngine.Object.FindObjectsOfType<AudioSource>())
			if (music.isPlaying && music.GetComponent<MusicPlayer>() != null)
				Console.WriteLine("  music " + music.clip.name + (music.loop ? " (loop)" : "") + " at " + music.time.ToString("0.0") + "s, volume " + music.volume.ToString("0.0"));
		foreach (var label in UnityEngine.Object.FindObjectsOfType<UILabel>())
			if (label.gameObject.activeInHierarchy && !string.IsNullOrEmpty(label.text))
				Console.WriteLine("  [" + label.name + "] " + label.text.Replace("\n", " | "));
		foreach (var sprite in UnityEngine.Object.FindObjectsOfType<UISprite>())
			if (sprite.gameObject.activeInHierarchy && !string.IsNullOrEmpty(sprite.spriteName) && sprite.color.a > 0)
				Console.WriteLine("  [" + sprite.name + "] (" + sprite.spriteName + ")");
		var cash = AccountState.Cash;
		Console.WriteLine("  cash: gold " + cash.gold + ", crystal " + cash.crystal);
		var level = Host.level as ProgressLevel;
		Console.Write("  level progress " + AccountState.LevelProgress);
		Console.WriteLine(level == null ? "" : ", level " + level.ShortName + " stars " + AccountState.GetStars(level.progressLevel));
		if (Base.instance != null)
			Console.WriteLine("  base: life " + Base.instance.life + "/" + Base.instance.maxLife + ", mana " + Mathf.RoundToInt(Base.instance.mana) + "/" + Base.instance.maxMana);
		// Places are on the screen, in world units from its centre (a scouting level scrolls).
		var view = Camera.main != null ? Camera.main.transform.position.x : 0;
		if (MovementGameManager.Instance != null)
			Console.WriteLine("  plane at " + Mathf.RoundToInt(Base.Root.position.x - view) + "," + Mathf.RoundToInt(Base.Root.position.y) + ", scrolled " + Mathf.RoundToInt(view) + (MovementGameManager.IsPaused ? " (stopped)" : ""));
		var alive = Enemy.all.Where(e => !e.IsDead).ToList();
		Console.WriteLine("  enemies alive: " + alive.Count);
		foreach (var e in alive)
			Console.WriteLine("    " + e.type + " hp " + Mathf.RoundToInt(e.hp) + " at " + Mathf.RoundToInt(e.transform.position.x - view) + "," + Mathf.RoundToInt(e.transform.position.y));
	}
}
