using SmoothMoves;
using UnityEngine;

/// <summary>
/// What scouting adds to the campaign's prefabs: the blaster, the rocks, the drops that fly
/// forward, and the plane and joystick that the Movement scene holds.
/// </summary>
public static class MovementPrefabs {
	public static GameObject gold, crystal;

	public static void Register() {
		Prefabs.Weapon("blaster");
		// Every ice rock holds an elixir.
		Rock<IceRock>(MobType.IceRock, "ice", SoundGroup.VoiceGotHitIceRock).customRates = new[] { new BaseDropRate(DropType.Elixir, 1) };
		Rock<HardRock>(MobType.HardRock, "hard", SoundGroup.VoiceGotHitHardRock);
		gold = Prefabs.Drop<MovementDrop>("MovementGold");
		crystal = Prefabs.Drop<MovementDrop>("MovementCrystal");
		// The backgrounds' renderer, whose texture a scouting level tiles along its run.
		foreach (var back in new[] { "Simple", "Moon", "Rocks" })
			Resources.Load<GameObject>("Background" + back).AddComponent<MeshRenderer>();
	}

	/// <summary>
	/// A rock waits where it appears and bursts on the plane; it has three looks, each with its
	/// idle and death clip. Its speed is the one its waves are timed by.
	/// </summary>
	static T Rock<T>(MobType type, string look, SoundGroup hit) where T : IceRock {
		var rock = Prefabs.Enemy<T>(type, 20, 20, 1, 100, 10, SoundGroup.None, hit);
		var anim = rock.GetComponentInChildren<BoneAnimation>(true);
		for (var i = 1; i <= 3; i++) {
			anim.AddClip("idle_" + look + i, 1, true);
			anim.AddClip("death_" + look + i, 1);
		}
		return rock;
	}

	/// <summary>
	/// The plane on its root: it flies in with "revive", whose StartMovement event starts the
	/// scrolling, turns with the joystick, and "crash" ends with ShipDisappear. Its blaster's
	/// double shot fires the upper and then the lower gun.
	/// </summary>
	public static PlaneMovement Plane(Transform parent) {
		var root = Host.Obj("Plane", parent, -320);
		var plane = Host.Add<PlaneMovement>("Base", root.transform);
		plane.gameObject.layer = 10;
		var body = plane.gameObject.AddComponent<BoxCollider2D>();
		body.size = new Vector2(120, 60);
		body.isTrigger = true;
		plane.gameObject.AddComponent<Rigidbody2D>();
		var anim = plane.boneAnimation = Host.Add<BoneAnimation>("Body", plane.transform);
		anim.AddClip("idle", 1, true);
		anim.AddClip("revive", 2).AddTrigger(1.5f, "StartMovement");
		anim.AddClip("crash", 2).AddTrigger(1.5f, "ShipDisappear");
		foreach (var turn in new[] { "turn_left", "turn_right" }) {
			anim.AddClip(turn, 0.3f);
			anim.AddClip(turn + "_end", 0.3f);
		}
		plane.planeTrail = Host.Add<ParticleSystem>("Trail", plane.transform);
		plane.damageEffect = Host.Add<ParticleSystem>("Smoke", plane.transform);
		plane.damagedBaseSound = Prefabs.Sound("base_damaged");
		plane.towers = new AutoFireSystem[0];
		var fire = Host.Add<MovementFireSystem>("Blaster", plane.transform);
		fire.enabled = false;
		Host.Add<BoneAnimation>("Guns", fire.transform).AddClip("double_shot", 1).AddTrigger(0, "UpperShot").AddTrigger(0.5f, "LowerShot");
		return plane;
	}

	/// <summary>
	/// The joystick in the menu's lower left corner, with the player's thumb.
	/// </summary>
	public static CNJoystick Joystick(Transform menu) {
		var joystick = Host.Add<CNJoystick>("Joystick", menu, -380, -170);
		joystick.gameObject.AddComponent<Thumb>().enabled = false;
		return joystick;
	}
}
