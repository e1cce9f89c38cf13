using SmoothMoves;
using UnityEngine;

/// <summary>
/// The prefabs a campaign level needs, registered under the resource names the game loads them by.
/// Art is a blank placeholder; the values are plain round numbers.
/// </summary>
public static class Prefabs {
	public static GameObject gold, crystal, elixir, message, pointer;

	public static void Register() {
		Enemy<MeleeEnemy>(MobType.Scorpion, 20, 2, 1, 60, 10, SoundGroup.AttackScorpion, SoundGroup.VoiceGotHitScorpion);
		Enemy<MeleeEnemy>(MobType.Snake, 30, 4, 1, 90, 15, SoundGroup.AttackSnake, SoundGroup.VoiceGotHitSnake);
		EnemyPrefabs.Register();
		foreach (var id in new[] { "rifle", "towers", "minigun" })
			Weapon(id);
		var sniper = Bullet<SniperBullet>("sniper");
		sniper.defaultTrail = Trail("DefaultTrail", sniper.transform);
		Weapon("sniper", sniper);
		Weapon("shotgun", Shotgun());
		Weapon("rockets", Rocket());
		Weapon("laser", Laser());
		gold = Drop<Drop>("Gold");
		crystal = Drop<Drop>("Crystal");
		elixir = Drop<Elixir>("Elixir");
		foreach (var back in new[] { "Simple", "Ice", "Moon", "Rocks" })
			Engine.RegisterResource("Background" + back, Prefab<exSprite>("Background" + back).gameObject);
		foreach (var music in new[] { "menu_intro", "menu_loop", "movement_intro", "movement_loop", "boss_intro", "boss_loop",
			"game_intro", "game_loop1", "game_loop2", "game_loop3", "game_loop4" })
			Engine.RegisterResource(music, AudioClip.Create(music, 30));
		message = Prefab<UILabel>("Message").gameObject;
		pointer = Prefab<UISprite>("Pointer").gameObject;
	}

	public static T Prefab<T>(string name) where T : Component {
		return Engine.Prefab(name).AddComponent<T>();
	}

	public static AudioClip Sound(string name) {
		return AudioClip.Create(name, 1);
	}

	/// <summary>
	/// A plain walker: clips of one second, the blow halfway through the attack.
	/// </summary>
	public static T Enemy<T>(MobType type, float life, float strength, float constitution, float speed, float gold,
		SoundGroup attack, SoundGroup hit) where T : Enemy {
		var enemy = Prefab<T>(type.ToString());
		var go = enemy.gameObject;
		enemy.type = type;
		enemy.life = life;
		enemy.strength = strength;
		enemy.constitution = constitution;
		enemy.speed = speed;
		enemy.gold = gold;
		go.layer = 8;
		go.AddComponent<BoxCollider2D>().size = new Vector2(60, 50);
		go.AddComponent<Rigidbody2D>();
		var anim = Host.Add<BoneAnimation>("Body", go.transform);
		anim.AddClip("idle", 1, true);
		anim.AddClip("move", 1, true);
		anim.AddClip("attack", 1).AddTrigger(0.5f, "ApplyDamage").AddTrigger(0.5f, "ApplyDamageSound");
		anim.AddClip("hit", 0.2f);
		anim.AddClip("knockback", 0.2f);
		anim.AddClip("death", 1);
		Host.Add<ParticleSystem>("GotHit", go.transform);
		var sounds = go.AddComponent<EnemySounds>();
		sounds.boneAnimation = anim;
		sounds.attackGroup = attack;
		sounds.voiceGotHitGroup = hit;
		sounds.soundEvents = new[] {
			new AnimationSounds.SoundEvent { tag = "ApplyDamageSound", sounds = new[] { Sound(type + "_attack") } },
			new AnimationSounds.SoundEvent { tag = "VoiceGotHit", sounds = new[] { Sound(type + "_hit") } }
		};
		Engine.RegisterResource("Enemies/" + type, go);
		return enemy;
	}

	/// <summary>
	/// The gun's barrel with its shell emitter, and its bullet: a raycast one unless given.
	/// </summary>
	public static void Weapon(string id, Bullet bullet = null) {
		var canon = Engine.Prefab("Weapon " + id);
		Host.Add<ParticleSystem>("Shells", canon.transform);
		Engine.RegisterResource("Weapons/" + id, canon);
		Engine.RegisterResource("Bullets/" + id, (bullet ?? Bullet<PlayerBullet>(id)).gameObject);
	}

	static T Bullet<T>(string name) where T : PlayerBullet {
		var bullet = Prefab<T>("Bullet " + name);
		bullet.useRayCast = true;
		bullet.head = Host.Add<exSprite>("Head", bullet.transform);
		bullet.fireBulletTrail = Trail("FireTrail", bullet.transform);
		bullet.fastBulletTrail = Trail("FastTrail", bullet.transform);
		return bullet;
	}

	/// <summary>
	/// The shell bursts into eight fractions that share its damage; each hits the first enemy its
	/// trigger touches.
	/// </summary>
	static BulletShotgun Shotgun() {
		var shell = Prefab<BulletShotgun>("Bullet shotgun");
		shell.fractionPerShot = 8;
		var fraction = Bullet<PlayerBullet>("fraction");
		fraction.useRayCast = false;
		var box = fraction.gameObject.AddComponent<BoxCollider2D>();
		box.size = new Vector2(10, 10);
		box.isTrigger = true;
		shell.fractionPrefab = fraction.gameObject;
		return shell;
	}

	/// <summary>
	/// The rocket flies to the touch and bursts: its trigger circle, off in flight, is the blast.
	/// </summary>
	static BulletRocket Rocket() {
		var rocket = Prefab<BulletRocket>("Bullet rockets");
		var t = rocket.transform;
		rocket.bulletCollider = rocket.gameObject.AddComponent<CircleCollider2D>();
		rocket.bulletCollider.isTrigger = true;
		rocket.splashExplosion = Host.Add<ParticleSystem>("Splash", t);
		rocket.mesh = Host.Obj("Mesh", t);
		rocket.defaultTrail = Trail("DefaultTrail", t);
		rocket.fireBulletTrail = Trail("FireTrail", t);
		rocket.fastBulletTrail = Trail("FastTrail", t);
		rocket.hitSound = Sound("rocket_hit");
		rocket.flySounds = new[] { Sound("rocket_fly") };
		return rocket;
	}

	/// <summary>
	/// The beam reaches the first enemy on its line (a raycast bullet: that gives it its cast layer).
	/// </summary>
	static LaserBullet Laser() {
		var laser = Prefab<LaserBullet>("Bullet laser");
		laser.useRayCast = true;
		laser.laserBody = Host.Add<exSprite>("Beam", laser.transform);
		return laser;
	}

	static TrailRenderer Trail(string name, Transform parent) {
		var trail = Host.Add<TrailRenderer>(name, parent);
		trail.time = 0.2f;
		trail.gameObject.SetActive(false);
		return trail;
	}

	/// <summary>
	/// Gold and crystals wait for the throw before they can be taken; the elixir blinks out if
	/// nobody taps it.
	/// </summary>
	public static GameObject Drop<T>(string name) where T : Drop {
		var drop = Prefab<T>(name);
		drop.gameObject.AddComponent<exSprite>();
		// Its box is what the powers panel fades over.
		drop.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(40, 40);
		drop.pickUpSound = Sound(name);
		if (drop is Elixir e) {
			e.gameObject.AddComponent<MeshRenderer>();
			// Its lifetime runs down twice a frame (Elixir's Update and Drop's): 8 s, blinking for the last 3.
			e.lifetime = 16;
			e.nextBlinkTime = 6;
			e.blinkInterval = 0.5f;
			var glow = Host.Add<ParticleSystem>("Glow", e.transform);
			glow.gameObject.AddComponent<MeshRenderer>();
			e.effects = new[] { glow };
			e.takeEffect = Host.Obj("Take", e.transform);
			e.deathEffect = Host.Obj("Death", e.transform);
			e.takeEffect.SetActive(false);
			e.deathEffect.SetActive(false);
		} else {
			drop.pickUpSoundGroup = SoundGroup.GoldPickUp;
			drop.enabled = false;
		}
		return drop.gameObject;
	}
}
