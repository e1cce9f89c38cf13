using SmoothMoves;
using UnityEngine;

/// <summary>
/// The powers' effect prefabs, "Powers/" + id: the effect on a root with a rigidbody, so the
/// trigger colliders under it reach the enemies through PowerEffect.ApplyPower.
/// </summary>
public static class PowerPrefabs {
	public static void Register() {
		var fireball = Effect<Fireball>("fireball");
		fireball.launchSound = Prefabs.Sound("fireball_launch");
		fireball.extraLaunch = Prefabs.Sound("fireball_extra");
		fireball.explosionPrefab = Engine.Prefab("FireballExplosion");
		// The blast's collider waits off, then grows from the area to four times its radius.
		var blast = Ui.Tween<TweenScale>(Trigger<CircleCollider2D>("Blast", fireball.explosionPrefab.transform, 20, 0).gameObject);
		blast.GetComponent<Collider2D>().enabled = false;
		blast.to = Vector3.one * 4;
		blast.duration = 0.3f;

		var lightning = Effect<Lightning>("lightning");
		lightning.lightningTrailPrefab = Particles("LightningTrail");
		lightning.lightningExplosionPrefab = OneShot("LightningExplosion");
		lightning.lightningStrikePrefab = Prefabs.Prefab<exSpriteAnimation>("LightningStrike").gameObject;
		lightning.strikeSound = Prefabs.Sound("lightning_strike");
		lightning.jumpSound = Prefabs.Sound("lightning_jump");

		var bolt = Effect<Bolt>("bolt");
		bolt.boltLaunchPrefab = Particles("BoltLaunch");
		bolt.boltRocketPrefab = Trigger<BoxCollider2D>("BoltRocket", null, 40, 30).gameObject;
		bolt.launchSound = Prefabs.Sound("bolt_launch");

		var psy = Effect<PsyAttack>("psy");
		psy.explosionPrefab = PsyExplosion();
		psy.freezeTrailPrefab = Particles("FreezeTrail");
		// The freeze's particles run until PsyAttack stops them.
		psy.enemyFreezeEffect = OneShot("FreezeEffect");
		psy.enemyFreezeEffect.GetComponent<ParticleSystem>().loop = true;
		psy.shotSound = Prefabs.Sound("psy_shot");

		// Each wave sweeps a band from the ship to the right edge.
		var shockwave = Effect<Shockwave>("shockwave");
		shockwave.shockwaveField = Engine.Prefab("ShockwaveField");
		var wave = Trigger<BoxCollider2D>("Wave", shockwave.shockwaveField.transform, 40, WorldRoot.H).gameObject.AddComponent<TweenPosition>();
		wave.from = new Vector3(WorldRoot.Left + WorldRoot.BW, 0);
		wave.to = new Vector3(WorldRoot.Right, 0);
		wave.duration = 0.6f;
		shockwave.launchSound = Prefabs.Sound("shockwave");

		var armageddon = Effect<Armageddon>("armageddon");
		var explosion = Prefabs.Prefab<ArmageddonExplosion>("ArmageddonExplosion");
		Trigger<BoxCollider2D>(null, explosion.transform, WorldRoot.W, WorldRoot.H).enabled = false;
		explosion.landExplosion = Host.Add<ParticleSystem>("Land", explosion.transform);
		explosion.whiteExplosion = Host.Add<Animation>("White", explosion.transform);
		explosion.rocket = Host.Add<exSprite>("Rocket", explosion.transform);
		armageddon.armageddonExplosion = explosion.gameObject;
		armageddon.launchSound = Prefabs.Sound("armageddon");
	}

	static T Effect<T>(string id) where T : PowerEffect {
		var effect = Prefabs.Prefab<T>("Power " + id);
		effect.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
		Engine.RegisterResource("Powers/" + id, effect.gameObject);
		return effect;
	}

	/// <summary>
	/// A trigger collider: a circle of radius w, or a w by h box; a new prefab without a parent,
	/// or the parent itself when no name is given.
	/// </summary>
	static T Trigger<T>(string name, Transform parent, float w, float h) where T : Collider2D {
		var go = name == null ? parent.gameObject : parent == null ? Engine.Prefab(name) : Host.Obj(name, parent);
		var collider = go.AddComponent<T>();
		collider.isTrigger = true;
		if (collider is CircleCollider2D circle)
			circle.radius = w;
		else
			(collider as BoxCollider2D).size = new Vector2(w, h);
		return collider;
	}

	static GameObject Particles(string name) {
		return Prefabs.Prefab<ParticleSystem>(name).gameObject;
	}

	/// <summary>
	/// A particle effect that is destroyed once its particles (its children's too) have died.
	/// </summary>
	static GameObject OneShot(string name) {
		var effect = Particles(name);
		effect.AddComponent<CFX_AutoDestructShuriken>();
		effect.AddComponent<CFX_ShurikenThreadFix>();
		return effect;
	}

	/// <summary>
	/// The psy field lands ("Appear"), sends its signal, idles while the field, grown to the area
	/// when shown, freezes, and dies.
	/// </summary>
	static GameObject PsyExplosion() {
		var psy = Prefabs.Prefab<PsyExplosion>("PsyExplosion");
		var t = psy.transform;
		psy.signal = Host.Add<ParticleSystem>("Signal", t, 0, 60);
		psy.finalExplosion = Host.Add<ParticleSystem>("Final", t);
		psy.landExplosion = Host.Add<ParticleSystem>("Land", t);
		psy.colliderScale = Trigger<CircleCollider2D>("Field", t, 60, 0).gameObject.AddComponent<TweenScale>();
		psy.colliderScale.duration = 0.5f;
		psy.colliderScale.gameObject.SetActive(false);
		psy.anim = Host.Add<BoneAnimation>("Body", t);
		psy.anim.AddClip("spawn", 0.5f).AddTrigger(0.2f, "Appear").AddTrigger(0.4f, "Signal");
		psy.anim.AddClip("idle", 1, true);
		psy.anim.AddClip("death", 0.5f);
		psy.launchSound = Prefabs.Sound("psy_launch");
		psy.disapearSound = Prefabs.Sound("psy_disappear");
		return psy.gameObject;
	}
}
