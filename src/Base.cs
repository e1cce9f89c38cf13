/*
 * Models the player's base as a single structure that holds life, a shield layer (additionalLife)
 * and mana, and shows damage through bone visibility, particle effects and sound. Awake fills
 * these values from Balance, turns on as many towers as the skill and balance settings allow and
 * destroys the rest, then schedules a repeating damage-effect roll. ApplyDamage drains the shield
 * first, passes any remainder to the base class, and then refreshes the armor and crack bones
 * through CheckBones. Reaching zero life stops fire and shows the revive block. The static helpers
 * act on the one instance, so Awake must run before they are used.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SmoothMoves;

public class Base : Structure
{
	public static Base instance;

	public float mana = 100;
	public float maxMana = 100;
	public bool godMod;
	public float additionalLife;
	public ParticleSystem damageEffect;
	public ParticleSystem[] armorDestroyEffects;
	public AutoFireSystem[] towers;
	public BoneAnimation boneAnimation;
	public AudioClip damagedBaseSound;

	public static List<PowerUp> powerUps = new List<PowerUp>();

	private bool isDead = false;
	private Transform baseRoot;
	private float lastAdditionalLifePercent = 0;
	private int damagedSoundId = -1;

	protected override void Awake()
	{
		base.Awake();

		instance = this;
		boneAnimation.RegisterUserTriggerDelegate(OnAnimationEvent);

		baseRoot = transform.parent;

		//Balance
		instance.maxLife = Balance.GetCurrent("life");
		instance.maxMana = Balance.GetCurrent("mana");

		instance.life = instance.maxLife;
		// The Shield power-up gives a shield equal to maxLife, so maxLife 500 gives 500 and no
		// shield gives 0. It is set before lastAdditionalLifePercent, so the first CheckBones sees
		// no threshold crossings.
		instance.additionalLife = (IsActive(PowerUp.Shield) ? 1 : 0) * instance.maxLife;
		instance.lastAdditionalLifePercent = instance.additionalLife / instance.maxLife;
		instance.mana = instance.maxMana;
		instance.godMod = false;

		int additionalTowers = (Skills.Get("towers").IsUsable ? 1 : 0);
		additionalTowers += Balance.GetCurrentInt("towers.additional");
		foreach (var t in towers)
		{
			// Post-decrement: with additionalTowers at 2, the first two towers in array order fire
			// and every later one is destroyed.
			if (additionalTowers-- > 0)
			{
				t.gameObject.SetActive(true);
				t.StartFire(1f);
			}
			else Destroy(t.gameObject);
		}

		// The first check runs after 5 s, then every 4 s.
		InvokeRepeating("CheckDamageEffect", 5, 4);
	}

	public override void Prepare()
	{
		base.Prepare();
		CheckBones();
	}

	private float LifePercent
	{
		get { return Mathf.Clamp01(life/maxLife); }
	}

	void CheckDamageEffect()
	{
		// The chance to play grows as life falls. At 80% life or more the square root is at least
		// 1, so it never plays. At 20% life, sqrt(0.25) = 0.5, so about half the checks play it.
		if(isDead || damageEffect.isPlaying || Random.value <= Mathf.Sqrt(LifePercent/0.8f)) return;
		damageEffect.Play();
		AudioManager.StopById(damagedSoundId);
		damagedSoundId = AudioManager.Play(damagedBaseSound, SoundGroup.None, 1f);
	}

	protected virtual void CheckBones()
	{
		// These are shield-fraction thresholds. Index i pairs with armorDestroyEffects entries 2i
		// and 2i+1, so that array needs ten entries.
		var armorLifes = new[]{0.8f, 0.6f, 0.4f, 0.2f, 0};

		var additionalLifePercent = additionalLife / maxLife;
		boneAnimation.HideBone("Armor_ShoulderLeft", additionalLifePercent <= armorLifes[4]);
		boneAnimation.HideBone("Armor_ShoulderRight", additionalLifePercent <= armorLifes[4]);
		boneAnimation.HideBone("Armor_Head", additionalLifePercent < armorLifes[3]);
		boneAnimation.HideBone("Armor_LegLeft", additionalLifePercent < armorLifes[2]);
		boneAnimation.HideBone("Armor_LegRight", additionalLifePercent < armorLifes[2]);
		boneAnimation.HideBone("Armor_LittleLegLeft", additionalLifePercent < armorLifes[1]);
		boneAnimation.HideBone("Armor_LittleLegRight", additionalLifePercent < armorLifes[1]);
		boneAnimation.HideBone("Armor_WingLeft", additionalLifePercent < armorLifes[0]);
		boneAnimation.HideBone("Armor_WingRight", additionalLifePercent < armorLifes[0]);

		boneAnimation.HideBone("Crack_1", LifePercent > 0.85f);
		boneAnimation.HideBone("Crack_2", LifePercent > 0.7f);
		boneAnimation.HideBone("Crack_3", LifePercent > 0.45f);
		boneAnimation.HideBone("Crack_4", LifePercent > 0.3f);
		boneAnimation.HideBone("Crack_5", LifePercent > 0.15f);

		for (int i = 0; i < armorLifes.Length; i++)
		{
			// A pair plays only when the shield fraction has crossed its threshold since the last
			// call. Dropping from 0.65 to 0.35 plays the pairs for 0.6 and 0.4.
			if(lastAdditionalLifePercent> armorLifes[i] && armorLifes[i] >= additionalLifePercent)
			{
				armorDestroyEffects[2 * i].Play();
				armorDestroyEffects[2 * i + 1].Play();
			}
		}

		// Stored so the next call reacts only to new crossings.
		lastAdditionalLifePercent = additionalLifePercent;
	}

	public override void ApplyDamage(float damage, bool isEggDamage = false)
	{
		if (godMod || isDead) return;

		// Example: a shield of 30 against 50 damage ends at 0, and 20 reaches life. A shield of 80
		// against 50 damage ends at 30, and life is untouched.
		if (!Mathf.Approximately(additionalLife, 0))
		{
			additionalLife -= damage;
			if (additionalLife < 0)
			{
				damage = -additionalLife;
				additionalLife = 0;
			}
			else damage = 0;
		}

		base.ApplyDamage(damage, false);

		UIFullscreenEffects.BaseDamage(isEggDamage);

		CheckBones();
		if (life > 0) return;
		// From here on, damage and damage effects are ignored until DoRevive clears the flag.
		isDead = true;
		BaseGameManager.instance.fire.enabled = false;
		BaseGameManager.instance.fire.StopFire();
		StartDeath();
	}

	protected virtual void StartDeath()
	{
		GameMenu.instance.reviveBlock.Show();
	}

	protected virtual void DoRevive()
	{
		isDead = false;
		// Life and mana are restored in full, but the shield is not.
		life = instance.maxLife;
		mana = instance.maxMana;
		damageEffect.Stop();
		damageEffect.Clear();
		AudioManager.StopById(damagedSoundId);
		UIFullscreenEffects.HideAll();
		BaseGameManager.instance.fire.enabled = true;

		foreach (var button in GameMenu.instance.GetComponentsInChildren<UIPowerButton>())
		{
			button.Reset();
		}

		foreach (var enemy in Enemy.all)
		{
			// Every enemy takes Complexity*10, so Complexity 3 deals 30.
			enemy.ApplyDamage(BaseGameManager.Complexity*10, BaseGameManager.Complexity*10, new Vector3(1,0,0));
		}

		CheckBones();
	}

	public static bool HasMana(float amount)
	{
		return instance.mana >= amount;
	}

	public static bool UseMana(float amount)
	{
		if(!HasMana(amount)) return false;
		instance.mana -= amount;
		return true;
	}

	public static void RegenerateManaNow()
	{
		// Called every frame, this restores 1% of maxMana per second, capped at maxMana. With
		// maxMana 200 at 60 fps, that is about 0.033 per frame.
		instance.mana = Mathf.Min(instance.mana + instance.maxMana/100*Time.deltaTime, instance.maxMana);
	}

	public static bool IsActive(PowerUp powerUp)
	{
		return powerUps.Contains(powerUp);
	}

	public static void Revive()
	{
		instance.DoRevive();
	}

	public static Transform Root { get { return instance.baseRoot; } }

	public static void Play(string animationName)
	{
		instance.boneAnimation.Play(animationName);
	}

	public static void PlayOnce(string animationName)
	{
		Play(animationName);
		instance.CancelInvoke("ReturnToIdle");
		// Cancelling the pending return stops an earlier timer from cutting off a newer one-shot
		// animation.
		instance.Invoke("ReturnToIdle", GetAnimationDuration(animationName));
	}

	void ReturnToIdle()
	{
		Play("idle");
	}


	public static void PlayCrossFade(string animationName)
	{
		instance.boneAnimation.CrossFade(animationName,0.1f);
	}

	public static float GetAnimationDuration(string animationName)
	{
		return instance.boneAnimation[animationName].length;
	}

	protected virtual void OnAnimationEvent(UserTriggerEvent triggerEvent)
	{
	}
}
