/*
 * Tests of the battle powers, the tower and the power-ups, each run on a fresh account started by
 * Start. Start clears the engine and PlayerPrefs, puts fireball in slot 0 and shockwave in slot 1
 * with one extra slot unlocked, writes any extra key/value pairs, then starts the two-golem level
 * and lets 12 seconds pass. Casts are driven through Host: a press on a power button, a touch for
 * aiming, then Drop to let go. Front gives the target.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PowerTests {
	/// <summary>
	/// One wave with one pack: two golems in a wedge three wide, after a one-second delay.
	/// </summary>
	const string level = @"{ ""progressLevel"": 10, ""caption"": ""Test"", ""waves"": [ { ""packs"": [
		{ ""prefab"": ""Golem"", ""formation"": ""Wedge"", ""size"": 2, ""width"": 3, ""delay"": 1 } ] } ] }";

	/// <summary>
	/// Starts the level from an account of the given keys and values, and waits for the golems.
	/// </summary>
	static void Start(params (string key, int value)[] account) {
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		UIBlocker.Unblock();
		Host.Setup();
		AccountState.LevelProgress = 20;
		AccountState.SetPower("fireball", 0);
		AccountState.SetPower("shockwave", 1);
		AccountState.UnlockedPowers = 1;
		PlayerPrefs.SetInt("level_shockwave", 1);
		// Extra pairs are written after the defaults, so they can override them, and before the
		// level starts.
		foreach (var (key, value) in account)
			PlayerPrefs.SetInt(key, value);
		Host.StartLevel(Host.ReadLevel(level));
		Engine.Run(12);
	}

	/// <summary>
	/// The living enemy with the smallest x; First throws if every enemy is dead.
	/// </summary>
	static Enemy Front { get { return Enemy.all.Where(e => !e.IsDead).OrderBy(e => e.transform.position.x).First(); } }

	[Fact]
	public void PowersHitTheEnemies() {
		Start();
		Assert.False(GameObject.Find("Power2") != null);
		var golem = Front;
		var mana = Base.instance.mana;
		Host.Send("Power0", "OnPress", true);
		Host.Touch(golem.transform.position);
		Engine.Run(0.5f);
		// While a fireball is being aimed, time runs at a fifth of normal speed.
		Assert.Equal(0.2f, Time.timeScale);
		Host.Drop(null);
		Engine.Run(2);
		Assert.Equal(1f, Time.timeScale);
		// Golems start at 120 (see the refund test), so 70 means one fireball blast of 50.
		Assert.Equal(70, golem.hp);
		// The fireball costs 30; up to 3 may come back over the 2.5 seconds that pass.
		Assert.InRange(Base.instance.mana, mana - 30, mana - 27);

		var hp = Enemy.all.ToDictionary(e => e, e => e.hp);
		Host.Send("Power1", "OnPress", true);
		Engine.Run(2);
		Assert.All(Enemy.all, e => Assert.True(e.hp < hp[e]));

		// The lightning's blast on a creature, kept 5 s by WorldRoot, goes once its particles die.
		var blast = WorldRoot.CreateEffect(golem.transform, Resources.Load<GameObject>("Powers/lightning").GetComponent<Lightning>().lightningExplosionPrefab);
		Engine.Run(1);
		Assert.True(blast != null);
		Engine.Run(2);
		Assert.True(blast == null);
	}

	[Fact]
	public void EachFireballHurtsWhatItsOwnBlastReaches() {
		Start(("level_fireball.count", 1));
		var hp = Enemy.all.ToDictionary(e => e, e => e.hp);
		Host.Send("Power0", "OnPress", true);
		Host.Touch(Front.transform.position);
		Engine.Run(0.5f);
		Host.Drop(null);
		Engine.Run(2);
		// Two blasts of 50: a golem takes 50 for each one that reaches it, and some only one.
		Assert.All(Enemy.all, e => Assert.Contains(hp[e] - e.hp, new[] { 0f, 50, 100 }));
		Assert.Contains(Enemy.all, e => hp[e] - e.hp == 50);
	}

	[Fact]
	public void ManaIsSpentRefundedAndRequired() {
		Start();
		Host.Send("Power0", "OnPress", true);
		// Mana is taken on the press, 100 to 70, before the cast is aimed.
		Assert.Equal(70, Base.instance.mana);
		Host.Touch(Front.transform.position);
		Engine.Run(0.5f);
		// Dropping on the power bar cancels the cast: mana is refunded and no golem is hurt.
		Host.Drop(GameObject.Find("Powers"));
		Engine.Run(1);
		Assert.InRange(Base.instance.mana, 99, 100);
		Assert.All(Enemy.all, e => Assert.Equal(120, e.hp));
		Assert.Equal(1f, Time.timeScale);

		// Shockwave acts at once; then its button waits out its cooldown, which a revive resets.
		Host.Send("Power1", "OnPress", true);
		Host.Send("Power1", "OnPress", true);
		// Two presses leave about 40, so only one shockwave cost of 60 was taken; the second press
		// fell in the cooldown.
		Assert.InRange(Base.instance.mana, 39, 41);
		Base.Revive();
		Host.Send("Power1", "OnPress", true);
		Assert.Equal(40, Base.instance.mana);

		Base.instance.mana = 10;
		var casts = Object.FindObjectsOfType<Fireball>().Length;
		// With 10 mana, below the fireball's 30, the press takes nothing and makes no Fireball.
		Host.Send("Power0", "OnPress", true);
		Assert.Equal(10, Base.instance.mana);
		Assert.Equal(casts, Object.FindObjectsOfType<Fireball>().Length);
	}

	[Fact]
	public void TowerFiresAtTheMostThreateningEnemy() {
		Start(("level_towers", 1));
		Assert.True(GameObject.Find("TowerUp") != null);
		Assert.True(GameObject.Find("TowerDown") == null);
		// Once none is fresh, the tower, standing high, shoots the golems on the upper lines.
		Engine.Run(2);
		var hp = Enemy.all.ToDictionary(e => e, e => e.hp);
		Engine.Run(3);
		var hit = Enemy.all.Where(e => e.hp < hp[e]).ToList();
		Assert.NotEmpty(hit);
		Assert.All(hit, e => Assert.True(e.transform.position.y > 0));
	}

	[Fact]
	public void PowerUpsMoveToTheBase() {
		Start(("powerUpShield", 1), ("powerUpFireBullets", 1), ("powerUpHappyHours", 1));
		Assert.False(AccountState.IsActive(PowerUp.Shield) || AccountState.IsActive(PowerUp.FireBullets));
		// Shield and fire bullets leave the account's active list, while happy hours is active on
		// the base.
		Assert.True(Base.IsActive(PowerUp.HappyHours));
		Host.Touch(Front.transform.position);
		Engine.Run(0.3f);
		Assert.Contains(Object.FindObjectsOfType<PlayerBullet>(), b => b.fireBulletTrail.gameObject.activeSelf);
		Host.Release();

		// The shield takes the damage first; its armour falls off bone by bone.
		var ship = Base.instance;
		Assert.Equal(ship.maxLife, ship.additionalLife);
		// 90% of max life goes to the shield alone; the head armour drops and the shoulder armour
		// stays.
		ship.ApplyDamage(ship.maxLife * 0.9f);
		Assert.Equal(ship.maxLife, ship.life);
		Assert.False(ship.boneAnimation.GetBoneTransform("Armor_Head").gameObject.activeSelf);
		Assert.True(ship.boneAnimation.GetBoneTransform("Armor_ShoulderLeft").gameObject.activeSelf);
		Assert.True(ship.armorDestroyEffects[7].isPlaying);
		Assert.False(ship.armorDestroyEffects[8].isPlaying);
		// The last 10% empties the shield and the 30 beyond it comes off life.
		ship.ApplyDamage(ship.maxLife * 0.1f + 30);
		Assert.Equal(0, ship.additionalLife);
		Assert.Equal(ship.maxLife - 30, ship.life);
		Assert.False(ship.boneAnimation.GetBoneTransform("Armor_ShoulderLeft").gameObject.activeSelf);
	}
}
