using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

/// <summary>
/// What Unity does for the game here: registers the scenes and prefabs, starts levels from level
/// files and delivers the player's touches and taps.
/// </summary>
public static class Host {
	static bool ready;
	/// <summary>
	/// The level last started, kept after the level's scene is left.
	/// </summary>
	public static BaseLevel level;
	static Vector3 touch;

	public static void Setup() {
		if (ready)
			return;
		ready = true;
		Prefabs.Register();
		PowerPrefabs.Register();
		Engine.RegisterScene("Game", GameScene.Build);
		Engine.RegisterScene("MainMenu", MainMenuScene.Build);
		MovementPrefabs.Register();
		Engine.RegisterScene("Movement", MovementScene.Build);
		Engine.RegisterScene("Survival", SurvivalScene.Build);
		Engine.RegisterScene("Intro", IntroScene.Build);
	}

	/// <summary>
	/// Loads a scene and runs frames until it is there.
	/// </summary>
	public static void Load(string scene) {
		// A scene is left as the game leaves it, with its time, delayed actions and sounds cleared.
		if (string.IsNullOrEmpty(Application.loadedLevelName))
			Application.LoadLevel(scene);
		else
			UISceneManager.Load(scene, true);
		for (var i = 0; i < 300 && (i == 0 || Application.loadedLevelName != scene); i++)
			Engine.Step();
	}

	/// <summary>
	/// Starts a level from the menu as the menu does and runs frames until its scene is prepared.
	/// </summary>
	public static void StartLevel(BaseLevel level) {
		if (!UISceneManager.IsMainMenu)
			Load("MainMenu");
		Host.level = level;
		UISceneManager.LoadGame(level, true);
		for (var i = 0; i < 300 && (i == 0 || !PrepareManager.finished); i++)
			Engine.Step();
	}

	/// <summary>
	/// The levels on the map: the tutorial level, then the ProgressLevel files beside the
	/// program (Levels/), in play order, then the MovementLevel files by stage.
	/// </summary>
	public static BaseLevel[] Campaign(ProgressLevel tutorial) {
		var files = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Levels"));
		var levels = files.Select(f => ReadLevel(File.ReadAllText(f))).ToArray();
		var campaign = levels.OfType<ProgressLevel>().Prepend(tutorial).OrderBy(l => l.progressLevel);
		return campaign.Concat<BaseLevel>(levels.OfType<MovementLevel>().OrderBy(l => l.stage)).ToArray();
	}

	/// <summary>
	/// A level file: the JSON of a ProgressLevel (default), MovementLevel or SurvivalLevel, named
	/// by "type"; enemy prefabs are named by their MobType.
	/// </summary>
	public static BaseLevel ReadLevel(string json) {
		var root = JsonDocument.Parse(json).RootElement;
		var name = root.TryGetProperty("type", out var t) ? t.GetString() : "ProgressLevel";
		return (BaseLevel)JsonSerializer.Deserialize(json, typeof(BaseLevel).Assembly.GetType(name), options);
	}

	static readonly JsonSerializerOptions options = new JsonSerializerOptions {
		IncludeFields = true,
		Converters = { new JsonStringEnumConverter(), new EnemyByType() }
	};

	class EnemyByType : JsonConverter<Enemy> {
		public override Enemy Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options) {
			return Enemy.MobTypeToPrefab(Enum.Parse<MobType>(reader.GetString()));
		}

		public override void Write(Utf8JsonWriter writer, Enemy value, JsonSerializerOptions options) {
			writer.WriteStringValue(value.type.ToString());
		}
	}

	/// <summary>
	/// Holds a finger (and the mouse button) on a point of the screen, in world units from its
	/// centre: the world point while the camera is at the origin (a scouting level scrolls it).
	/// </summary>
	public static void Touch(Vector3 point) {
		var camera = Camera.main.transform.position;
		touch = Camera.main.WorldToScreenPoint(point + new Vector3(camera.x, camera.y));
		Input.SetTouches(new Vector2(touch.x, touch.y));
		Input.SetMouse(touch, true);
	}

	public static void Release() {
		Input.SetTouches();
		Input.SetMouse(touch, false);
	}

	/// <summary>
	/// Lifts the finger over that UI object (null: over the world), as a dragged power is dropped.
	/// </summary>
	public static void Drop(GameObject on) {
		UICamera.hoveredObject = on;
		Release();
	}

	/// <summary>
	/// Sends a UI message (OnClick, OnPress) to the active object of that name, as NGUI does on a
	/// tap.
	/// </summary>
	public static void Send(string name, string message, object arg) {
		var go = GameObject.Find(name);
		if (go == null)
			Debug.LogWarning("No active object " + name);
		else if (arg == null)
			go.SendMessage(message);
		else
			go.SendMessage(message, arg);
	}

	public static GameObject Obj(string name, Transform parent, float x = 0, float y = 0) {
		var go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	public static T Add<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component {
		return Obj(name, parent, x, y).AddComponent<T>();
	}
}
