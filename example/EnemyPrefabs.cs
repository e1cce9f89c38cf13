using System.Linq;
using SmoothMoves;
using UnityEngine;

/// <summary>
/// The creatures beyond the plain walkers: their capral variants, the ranged ones with their
/// shots, the breeder and its kamikadze, and the three bosses with their bullets, eggs and
/// children; and the iTween paths the Game scene holds. Values are plain round numbers.
/// </summary>
public static class EnemyPrefabs {
	public static void Register() {
		Prefabs.Enemy<MeleeEnemy>(MobType.ScorpionCapral, 60, 5, 2, 60, 30, SoundGroup.AttackScorpionCapral, SoundGroup.VoiceGotHitScorpion);
		Prefabs.Enemy<MeleeEnemy>(MobType.SnakeCapral, 90, 10, 2, 90, 45, SoundGroup.AttackSnake, SoundGroup.VoiceGotHitSnake);
		Golem(MobType.Golem, 120, 10, 5, 40);
		Golem(MobType.GolemCapral, 360, 25, 10, 120);
		Screamer(MobType.Screamer, 40, 6, 20);
		var capral = Screamer(MobType.ScreamerCapral, 120, 15, 60);
		capral.capralRune = Host.Obj("Rune", capral.transform).transform;
		Catapult(MobType.Catapult, 50, 15, 25);
		Catapult(MobType.CatapultCapral, 150, 35, 75);
		var kamikadze = Kamikadze();
		Breeder(MobType.Breeder, 80, 6, 30, kamikadze);
		Breeder(MobType.BreederCapral, 240, 15, 90, kamikadze);
		Worm();
		Fly();
		Frog(kamikadze);
	}

	/// <summary>
	/// The paths are scene data: the breeder's kamikadze path (from the breeder), the frog's
	/// five call paths, the fly's way in and the worm's bullet paths 1 to 3.
	/// </summary>
	public static void Paths() {
		iTweenPath.Register("Kamikadze Path", new[] { V(0, 0), V(40, 100), V(-200, 140), V(-800, 0) });
		for (var i = 0; i < 5; i++)
			iTweenPath.Register("Kamikadze Call Path " + i, new[] { V(260, 60), V(0, 160 - 80 * i), V(-420, 160 - 80 * i) });
		iTweenPath.Register("Fly Appear", new[] { V(520, 0), V(250, 0) });
		for (var n = 1; n <= 3; n++)
			iTweenPath.Register("Worm Bullet Path " + n, new[] { V(310, -10), V(100, 300 - 150 * n), V(-300, 240 - 120 * n) });
	}

	static Vector3 V(float x, float y) {
		return new Vector3(x, y, 0);
	}

	/// <summary>
	/// Replaces the walker's clip of that name.
	/// </summary>
	static Clip Clip(Enemy enemy, string name, float length, bool loop = false) {
		var anim = enemy.GetComponentInChildren<BoneAnimation>(true);
		anim.clips.RemoveAll(c => c.name == name);
		return anim.AddClip(name, length, loop);
	}

	static void Golem(MobType type, float life, float strength, float constitution, float gold) {
		var golem = Prefabs.Enemy<Golem>(type, life, strength, constitution, 30, gold, SoundGroup.AttackGolem, SoundGroup.VoiceGotHitGolem);
		// The big one often leaves a crystal.
		golem.customRates = new[] { new BaseDropRate(DropType.Crystals, 0.5f) };
		Host.Obj("Ground", golem.transform.FindChild("GotHit"));
	}

	/// <summary>
	/// A gun on the creature: its shots fly left on the enemy bullet layer into the ship.
	/// </summary>
	static EnemyFireSystem Gun(Enemy owner, string name, Bullet bullet, float y, float interval) {
		var fire = Host.Add<EnemyFireSystem>(name, owner.transform, -30, y);
		fire.owner = owner;
		fire.bulletPrefab = bullet.gameObject;
		fire.speed = 300;
		fire.interval = interval;
		fire.canonLength = 20;
		var box = bullet.gameObject.AddComponent<BoxCollider2D>();
		box.size = new Vector2(20, 20);
		box.isTrigger = true;
		return fire;
	}

	static Screamer Screamer(MobType type, float life, float strength, float gold) {
		var screamer = Prefabs.Enemy<Screamer>(type, life, strength, 1, 80, gold, SoundGroup.AttackScreamer, SoundGroup.VoiceGotHitScreamer);
		Clip(screamer, "roll", 1, true);
		Clip(screamer, "unfold", 0.5f);
		Clip(screamer, "attack", 2, true);
		screamer.fireSystem = Gun(screamer, "Scream", Prefabs.Prefab<Bullet>("Scream"), 0, 2);
		return screamer;
	}

	static void Catapult(MobType type, float life, float strength, float gold) {
		var catapult = Prefabs.Enemy<Catapult>(type, life, strength, 2, 40, gold, SoundGroup.AttackCatapult, SoundGroup.VoiceGotHitCatapult);
		Clip(catapult, "attack", 3, true);
		var rock = Prefabs.Prefab<BulletCatapult>("Rock");
		rock.sprite = rock.gameObject.AddComponent<exSprite>();
		rock.hitExplosion = Host.Add<ParticleSystem>("Explosion", rock.transform);
		rock.baseHitSounds = new[] { Prefabs.Sound("rock_hit") };
		catapult.fireSystem = Gun(catapult, "Throw", rock, 20, 3);
	}

	static Kamikadze Kamikadze() {
		var kamikadze = Prefabs.Enemy<Kamikadze>(MobType.Kamikadze, 10, 20, 1, 150, 5, SoundGroup.None, SoundGroup.VoiceGotHitKamikadze);
		var box = kamikadze.GetComponent<BoxCollider2D>();
		box.size = new Vector2(40, 40);
		box.isTrigger = true;
		kamikadze.trail = Host.Add<ParticleSystem>("Trail", kamikadze.transform);
		// The default rates, which scouting turns to coins only.
		kamikadze.customRates = new[] { new BaseDropRate(DropType.Coins, 0.5f), new BaseDropRate(DropType.Elixir, 0.3f) };
		return kamikadze;
	}

	/// <summary>
	/// Every 10 s a spawn clip of 2 s lets out three kamikadze.
	/// </summary>
	static void Breeder(MobType type, float life, float strength, float gold, Kamikadze kamikadze) {
		var breeder = Prefabs.Enemy<Breeder>(type, life, strength, 3, 30, gold, SoundGroup.AttackBreeder, SoundGroup.VoiceGotHitBreeder);
		Clip(breeder, "spawn", 2).AddTrigger(0.2f, "StartSpawn").AddTrigger(0.6f, "Spawn").AddTrigger(1, "Spawn").AddTrigger(1.4f, "Spawn");
		breeder.kamikadzeInterval = 10;
		breeder.kamikadzePrefab = kamikadze.gameObject;
		breeder.kamikadzeSound = Prefabs.Sound("breeder_spawn");
	}

	/// <summary>
	/// The worm rises for 2 s, spits three bullets per attack, and brings scorpions in waves
	/// every 6 s while it lives; coins stop from the third wave on.
	/// </summary>
	static void Worm() {
		var worm = Prefabs.Enemy<WormBoss>(MobType.WormBoss, 1000, 0, 10, 10, 300, SoundGroup.None, SoundGroup.None);
		worm.GetComponent<BoxCollider2D>().size = new Vector2(120, 240);
		Clip(worm, "entrance", 2);
		Clip(worm, "attack", 3).AddTrigger(1, "Shoot").AddTrigger(1.5f, "Shoot").AddTrigger(2, "Shoot");
		worm.GetComponentInChildren<BoneAnimation>(true).AddBone("teeth").localPosition = new Vector3(-40, 60, 0);
		worm.hpRegenerationParticles = Host.Add<ParticleSystem>("Regeneration", worm.transform);
		var sounds = worm.GetComponent<EnemySounds>();
		sounds.soundEvents = sounds.soundEvents.Append(new AnimationSounds.SoundEvent { tag = "Regeneration", sounds = new[] { Prefabs.Sound("worm_regeneration") } }).ToArray();

		var bullet = Prefabs.Enemy<WormBullet>(MobType.WormBullet, 15, 15, 1, 200, 3, SoundGroup.None, SoundGroup.VoiceGotHitWormBullet);
		bullet.GetComponent<BoxCollider2D>().isTrigger = true;
		bullet.moveParticles = new[] { Host.Add<ParticleSystem>("Trail", bullet.transform) };
		worm.bulletPrefab = bullet;

		var minions = Host.Add<BossRepeatSpawn>("Minions", worm.transform);
		minions.boss = worm;
		minions.wave = ScriptableObject.CreateInstance<Wave>();
		minions.wave.packs.Add(new Wave.WavePack { prefab = Enemy.MobTypeToPrefab(MobType.Scorpion), formation = Formation.Type.Wedge, size = 1, width = 1 });
		minions.delayBetweenWaves = 6;
		minions.wavesWithMoney = 3;
	}

	/// <summary>
	/// The fly comes in, fires its two guns once per attack, and teleports, dropping an egg half
	/// of the time; the egg hatches in 1 s and bursts on the ship 5 s after it is laid.
	/// </summary>
	static void Fly() {
		var fly = Prefabs.Enemy<FlyBoss>(MobType.FlyBoss, 800, 10, 10, 150, 300, SoundGroup.None, SoundGroup.None);
		fly.GetComponent<BoxCollider2D>().size = new Vector2(150, 120);
		Clip(fly, "teleportation", 1).AddTrigger(0.5f, "Teleport");
		Clip(fly, "attack", 1).AddTrigger(0.5f, "Shoot");
		fly.fireSystems = new[] { 30, -30 }.Select(y => Gun(fly, "Gun" + y, Prefabs.Prefab<Bullet>("Fire"), y, 1)).ToArray();
		fly.idleSound = Prefabs.Sound("fly_idle");
		fly.idleSoundSource = fly.gameObject.AddComponent<AudioSource>();

		var egg = Prefabs.Enemy<FlyEgg>(MobType.FlyEgg, 30, 30, 1, 0, 5, SoundGroup.None, SoundGroup.VoiceGotHitEgg);
		Clip(egg, "appearance", 1);
		Clip(egg, "explosion", 1).AddTrigger(0.3f, "Explosion");
		fly.eggPrefab = egg.gameObject;
	}

	/// <summary>
	/// The frog jumps in, and every 15 s either spawns five children or calls five kamikadze;
	/// it drains its minions when hurt, and after three minutes walks to the ship and bites.
	/// </summary>
	static void Frog(Kamikadze kamikadze) {
		var frog = Prefabs.Enemy<FrogBoss>(MobType.FrogBoss, 1500, 40, 10, 40, 300, SoundGroup.AttackFrog, SoundGroup.VoiceGotHitFrog);
		frog.GetComponent<BoxCollider2D>().size = new Vector2(160, 140);
		Clip(frog, "jump", 1.5f).AddTrigger(1.2f, "Shake");
		Clip(frog, "bite", 1).AddTrigger(0.5f, "ApplyDamage").AddTrigger(0.5f, "Shake");
		Clip(frog, "attack1", 1.5f).AddTrigger(0.6f, "Spawn");
		Clip(frog, "attack3", 1.5f).AddTrigger(0.6f, "Call");
		Clip(frog, "attack2", 2.5f);
		frog.GetComponentInChildren<BoneAnimation>(true).AddBone("HealSpot");
		frog.healEffect = Engine.Prefab("Heal");
		frog.elixirEffect = Drain();
		frog.kamikadzePrefab = kamikadze.gameObject;

		var child = Prefabs.Enemy<FrogMonster>(MobType.FrogMonster, 20, 4, 1, 70, 5, SoundGroup.AttackFrog, SoundGroup.VoiceGotHitFrog);
		Clip(child, "jump", 1);
		frog.childPrefab = child.gameObject;
	}

	/// <summary>
	/// The elixir drained from a minion: it turns as it flies to the frog, and goes once its
	/// particles, half a second of them, have died.
	/// </summary>
	static GameObject Drain() {
		var drain = Engine.Prefab("Drain");
		drain.AddComponent<CFX_AutoRotate>().rotation = new Vector3(0, 0, 90);
		drain.AddComponent<CFX_AutodestructWhenNoChildren>();
		drain.AddComponent<CFX_ShurikenThreadFix>();
		var elixir = Host.Add<ParticleSystem>("Elixir", drain.transform, 10);
		elixir.duration = elixir.startLifetime = 0.5f;
		elixir.gameObject.AddComponent<CFX_AutoDestructShuriken>();
		return drain;
	}
}
