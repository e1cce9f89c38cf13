using UnityEngine;

/// <summary>
/// The scouting scene "Movement": the camera, the plane and the spawn point scroll together over
/// the background; the game menu with the joystick; the scouting tutorial's blocks and wave.
/// </summary>
public static class MovementScene {
	public static void Build() {
		Managers.Build();
		var world = Host.Add<WorldRoot>("WorldRoot", null);
		var scroll = Host.Obj("Scroll", world.transform);
		world.mainCamera = Ui.Camera("Main Camera", scroll.transform);
		world.mainCamera.tag = "MainCamera";
		world.effectsRoot = Host.Obj("Effects", world.transform).transform;

		var plane = MovementPrefabs.Plane(scroll.transform);
		var menu = GameScene.Menu(plane.GetComponentInChildren<PlayerFireSystem>(true));
		world.uiCamera = menu.GetComponentInChildren<Camera>();

		var manager = Host.Add<MovementGameManager>("GameManager", world.transform);
		manager.movementTransforms.Add(scroll.transform);
		manager.joystick = MovementPrefabs.Joystick(menu.transform);
		manager.moveSounds = new[] { Prefabs.Sound("plane_move") };
		var spawn = Host.Add<MovementSpawn>("Spawn", manager.transform);
		spawn.spawnPoint = Host.Obj("SpawnPoint", scroll.transform, WorldRoot.Right + 40).transform;
		spawn.kamikadzeSpawnSound = Prefabs.Sound("kamikadze");
		spawn.tutorialWave = ScriptableObject.CreateInstance<Wave>();
		foreach (var rock in new[] { MobType.IceRock, MobType.HardRock })
			spawn.tutorialWave.packs.Add(new Wave.WavePack { prefab = Enemy.MobTypeToPrefab(rock), formation = Formation.Type.Center, delay = 2 });
		manager.spawn = spawn;
		manager.fire = menu.fireSystem;
		manager.tutorialMainCameraEffect = world.mainCamera.gameObject.AddComponent<GrayscaleEffect>();
		manager.tutorialMainCameraEffect.enabled = false;
		Tutorial(manager, menu);
		GameScene.Bonuses(world.transform, MovementPrefabs.gold, MovementPrefabs.crystal);
		Host.Obj("PrepareManager", null).AddComponent<PrepareManager>();
	}

	/// <summary>
	/// The tutorial's blocks: steering and firing wait for a tap on them; the ice rock's and the
	/// hard rock's show over the first of each, which the tutorial wave brings 12 s in.
	/// </summary>
	static void Tutorial(MovementGameManager manager, GameMenu menu) {
		string[] hints = { "Move the joystick to steer", "Tap in front of the plane to fire",
			"Shoot the ice rocks: they hold elixir and crystals", "Hard rocks can't be broken: fly around them" };
		float[] delays = { 2, 1, 9, 3 };
		manager.blocks = new BaseGameManager.TutorialBlock[4];
		for (var i = 0; i < 4; i++) {
			var section = Ui.Off(Host.Obj("Tutorial" + i, menu.transform));
			Ui.Label("Hint", section.transform, hints[i]);
			if (i < 2)
				section.AddComponent<Button>().onClick = manager.OnClickAction;
			manager.blocks[i] = new BaseGameManager.TutorialBlock { section = section, delay = delays[i], showTime = i < 2 ? 0 : 2 };
		}
	}
}

/// <summary>
/// The player's thumb on the joystick: while it is down the joystick reports its place every
/// frame, and the finger keeps the mouse button down.
/// </summary>
public class Thumb : MonoBehaviour {
	static Thumb instance;
	float y;

	void Awake() {
		instance = this;
	}

	void Update() {
		Input.SetMouse(Input.mousePosition, true);
		GetComponent<CNJoystick>().Move(new Vector3(0, y, 0));
	}

	/// <summary>
	/// Puts the thumb on the joystick, or moves it, at height y (-1..1).
	/// </summary>
	public static void Hold(float y) {
		instance.y = y;
		instance.enabled = true;
	}

	public static void Lift() {
		instance.enabled = false;
		instance.GetComponent<CNJoystick>().Lift();
		if (Input.touchCount == 0)
			Input.SetMouse(Input.mousePosition, false);
	}
}
