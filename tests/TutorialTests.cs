/*
 * Tests that a new account is walked through the first-level tutorial once and then sent on
 * through the story to the map, and that the scanner stops the game to show a new enemy type a
 * single time. Each test wipes the engine and PlayerPrefs first, so account progress starts empty,
 * and then drives the game only through UI events, touches and simulated seconds. Shown is shared
 * with the scouting tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests {
	/// <summary>
	/// Clears the engine and the saved prefs so AccountState reads as a new account; no scene is
	/// loaded here, so each test loads its own.
	/// </summary>
	static void Start() {
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		Host.Setup();
		AccountState.Cash = new Cash(500, 10);
	}

	/// <summary>
	/// GameObject.Find returns only active objects, so a hidden window counts as not shown.
	/// </summary>
	internal static bool Shown(string name) {
		return GameObject.Find(name) != null;
	}

	[Fact]
	public void NewAccountPlaysTheTutorialOnce() {
		Start();
		// A new account's Play shows the story's intro first.
		Menu.state = MainMenuState.Start;
		Host.Load("MainMenu");
		Host.Send("Play", "OnClick", null);
		Engine.Run(2);
		Host.Send("Skip", "OnClick", null);
		Engine.Run(9);
		Assert.Equal(TutorialStageEnum.FirstLevel, AccountState.TutorialStage);
		Assert.True(Shown("Tutorial0"));
		Assert.False(GameMenu.instance.powers.activeSelf);
		// The first hint holds the game almost still, and it is still there three seconds later,
		// so it waits for its click.
		Assert.True(Time.timeScale < 0.1f);
		Engine.Run(3);
		Assert.True(Shown("Tutorial0"));

		Host.Send("Tutorial0", "OnClick", null);
		// Sweeps the finger left from x 200 in steps of 50, at most ten touches, until the second
		// hint appears, so the test does not depend on where the scorpions stand.
		for (var x = 200; x > -300 && !Shown("Tutorial1"); x -= 50) {
			Host.Touch(new Vector3(x, 0));
			Engine.Run(1);
		}
		Host.Release();
		Engine.Run(2);
		Assert.True(Shown("Tutorial1"));
		Assert.True(GameMenu.instance.powers.activeSelf);

		// A fireball dragged onto the file of scorpions.
		Host.Send("Power0", "OnPress", true);
		var alive = Enemy.all.Where(e => !e.IsDead).ToList();
		// Aims at the mean position of the living enemies: two at x 100 and x 300 give a touch at
		// x 200.
		Host.Touch(alive.Aggregate(Vector3.zero, (sum, e) => sum + e.transform.position) / alive.Count);
		Engine.Run(0.2f);
		Host.Drop(null);
		Engine.Run(6);
		Assert.False(Shown("Tutorial1"));
		Assert.True(Shown("Tutorial2"));
		// Only the last scorpion dropped: one elixir and coins.
		var elixir = Object.FindObjectsOfType<Elixir>().Single();
		Assert.Contains(Object.FindObjectsOfType<Drop>(), d => !(d is Elixir));
		Assert.True(Vector3.Distance(GameObject.Find("ElixirTapPlace").transform.position, elixir.transform.position) < 60);
		Engine.Run(1);

		Host.Touch(elixir.transform.position);
		Host.Send("ElixirTapPlace", "OnClick", null);
		Engine.Run(1);
		Host.Release();
		Engine.Run(4);
		Assert.True(GameMenu.instance.victory.gameObject.activeSelf);
		Assert.Equal(1, (int)Elixir.taken);
		Host.Send("Continue", "OnClick", null);
		Engine.Run(3);
		Assert.Equal(TutorialStageEnum.Finished, AccountState.TutorialStage);
		Assert.Equal("Intro", Application.loadedLevelName);
		Assert.Equal(StoryPart.Episode1, Intro.storyPart);

		// The story goes on to the menu, not back to the tutorial.
		Host.Send("Skip", "OnClick", null);
		Engine.Run(3);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Menu.OpenScreen(Menu.Screen.Main);
		Host.Send("Play", "OnClick", null);
		Engine.Run(3);
		Assert.True(Shown("Map"));
	}

	[Fact]
	public void ScannerShowsEachNewEnemyOnce() {
		Start();
		AccountState.LevelProgress = 2;
		// The level number matches LevelProgress 2, and the second snake pack gives a later snake
		// of the same type.
		var level = (ProgressLevel)Host.ReadLevel(@"{ ""progressLevel"": 2, ""caption"": ""Test"", ""waves"": [ { ""packs"": [
			{ ""prefab"": ""Snake"", ""formation"": ""Wedge"", ""size"": 0, ""width"": 2, ""delay"": 2 },
			{ ""prefab"": ""Snake"", ""formation"": ""Wedge"", ""size"": 0, ""width"": 2, ""delay"": 2 } ] } ] }");
		Host.StartLevel(level);
		Engine.Run(6);
		var scanner = GameMenu.instance.scanner;
		Assert.True(scanner.gameObject.activeSelf);
		Assert.Equal("Snake", scanner.title.text);
		Assert.True(Time.timeScale < 0.1f);
		var snake = Enemy.all.First();
		Assert.Equal(LayerMask.NameToLayer("Highlight"), snake.gameObject.layer);
		// The highlight camera draws within the scanner's frame of 200 units put over the snake.
		var view = GameMenu.instance.highlightCamera;
		var at = Camera.main.WorldToViewportPoint(snake.transform.position);
		// The snake's viewport point is the centre of the highlight camera's rect, and an
		// orthographic size of 100 is half the 200-unit frame.
		Assert.Equal(at.x, view.rect.x + view.rect.width / 2, 2);
		Assert.Equal(at.y, view.rect.y + view.rect.height / 2, 2);
		Assert.Equal(100, view.orthographicSize, 1);

		Host.Send("Scanner", "OnClick", null);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(LayerMask.NameToLayer("Enemy"), snake.gameObject.layer);
		Assert.True(LevelGameManager.IsScanned(MobType.Snake));
		// The other snakes are not scanned again.
		Engine.Run(6);
		Assert.False(scanner.gameObject.activeSelf);
	}
}
