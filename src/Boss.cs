/*
 * Bosses report their health to the game menu's wave bar. WormBoss is a stationary boss built on
 * the inherited state machine. Init adds a birth state, idle and attack animations and a bullet
 * pool, and Setup places it and starts it in birth. Update regenerates health each frame, and
 * damage slows that regeneration. Attack animation events fire pooled WormBullets, each following
 * a path chosen by its shot number.
 */
using UnityEngine;

/// <summary>
/// A boss shows its life on the wave progress bar and is never pushed back.
/// </summary>
public class Boss : Enemy
{
	protected override void UpdateLife()
	{
		if (GameMenu.instance == null) return;
		GameMenu.instance.bossIcon.gameObject.SetActive(true);
		GameMenu.SetWaveProgress(Mathf.Clamp01(hp / MaxHp));
	}
}

public class WormBoss : Boss
{
	private const float attackCooldown = 12f;

	public WormBullet bulletPrefab;

	public ParticleSystem hpRegenerationParticles;

	private int regenerationSoundId = -1;

	private float hpRegenSpeed = 0f;

	private float lastAttackTime = 0f;

	private Transform shootPointTransform;

	private int shootCount = 0;

	private ObjectPool<WormBullet> bulletPool;

	protected override bool CanAttack()
	{
		// Setup and StartAttack both set lastAttackTime, so even the first attack waits the
		// 12-second cooldown.
		return lastAttackTime + attackCooldown < Time.time;
	}

	protected override bool NeedMove()
	{
		return false;
	}

	public override void Init()
	{
		base.Init();

		FiniteStateMachine.State birth = FiniteStateMachine.State.WithName(BIRTH).AddEntryActions(PlayAnimationAction("entrance"), delegate
		{
			Util.ShakeCamera(false);
		}, InvokeOnAnimationEndAction("entrance", "ReturnToIdle"));
		stateMachine.AddStates(birth);

		// RemoveTrigger only logs an error if the base idle state has no toMove trigger.
		stateMachine[IDLE]
			.RemoveTrigger("toMove")
			.AddEntryActions(PlayAnimationAction(IDLE));

		stateMachine[ATTACK].AddEntryActions(
			PlayAnimationAction(ATTACK),
			StartAttack,
			InvokeOnAnimationEndAction(ATTACK, "ReturnToIdle"));

		shootPointTransform = anim.GetBoneTransform("teeth");

		bulletPool = new ObjectPool<WormBullet>(BaseGameManager.instance.gameObject, bulletPrefab.gameObject, 5);
	}

	public override void Setup(float y)
	{
		base.Setup(y);
		
		cachedTransform.localPosition = new Vector3(350f, -70f, cachedTransform.localPosition.z);
		lastAttackTime = Time.time;
		// SetCurrentState swaps the state without running any exit or entry actions.
		stateMachine.SetCurrentState(stateMachine[BIRTH]);
	}

	protected override void Update()
	{
		base.Update();
		
		if (IsDead)
		{
			hpRegenerationParticles.emissionRate = 0f;
			hpRegenerationParticles.Stop();
			return;
		}

		// Regeneration speed climbs 0.2 per second, so it takes 5 seconds to rise from 0 to its
		// cap of 1; the clamp also lifts any negative value left by ApplyDamage back to 0.
		hpRegenSpeed = Mathf.Clamp01(hpRegenSpeed + 0.2f * Time.deltaTime);

		// Sound starts above 0.4 while HP is under 99%, and stops below 0.2 or over 99% HP, so the
		// gaps keep it from toggling every frame.
		if (hpRegenSpeed > 0.4f && regenerationSoundId == -1 && hp <= 0.99f * MaxHp)
		{
			regenerationSoundId = sounds.PlayForTag("Regeneration", SoundGroup.None, false);
		}

		if (hp > 0.99f * MaxHp || hpRegenSpeed < 0.2f && regenerationSoundId != -1)
		{
			AudioManager.StopById(regenerationSoundId);
			regenerationSoundId = -1;
		}
		
		// At full speed the boss heals 5% of MaxHp per second, for example 50 HP per second with
		// MaxHp 1000.
		hp = Mathf.Clamp(hp + hpRegenSpeed * 0.05f * MaxHp * Time.deltaTime, 0f, MaxHp);
		
		UpdateLife();
		
		hpRegenerationParticles.emissionRate = hp > 0.95f * MaxHp ? 0f : hpRegenSpeed * 40f;
	}

	public override void ApplyDamage(DamageEffect effect)
	{
		base.ApplyDamage(effect);
		// Each hit lowers regeneration speed by its share of 5% of MaxHp, capped at 1: with MaxHp
		// 1000, 25 damage subtracts 0.5.
		hpRegenSpeed -= Mathf.Clamp01(effect.damage / (MaxHp * 0.05f));
	}

	private void StartAttack()
	{
		lastAttackTime = Time.time;
		shootCount = 0;
	}

	protected override void OnAnimationEvent(SmoothMoves.UserTriggerEvent triggerEvent)
	{
		base.OnAnimationEvent(triggerEvent);
		
		if (InState(ATTACK) && triggerEvent.tag.Equals("Shoot"))
		{
			// shootCount is 1 for the first bullet of an attack and selects that bullet's path.
			shootCount++;
			WormBullet bullet = bulletPool.Spawn();
			bullet.SetStatsModifier(BaseGameManager.Complexity);
			bullet.Shoot(shootPointTransform, shootCount);
			bullet.name = "Worm bullet [" + bullet.MaxHp + "] #" + shootCount;
		}
	}
}

public class WormBullet : SelfDestructEnemy
{
	public ParticleSystem[] moveParticles;

	private int bulletIndex;

	public override void Init()
	{
		base.Init();
		stateMachine[MOVE]
			.ClearActions()
			.AddEntryActions(delegate {
				// The path name ends with bulletIndex, so bullet n follows the path named for shot
				// n.
				iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath("Worm Bullet Path " + bulletIndex), "speed", Speed,
					"movetopath", false, "easetype", iTween.EaseType.linear));
			});
	}

	public override void Setup(float y)
	{
		base.Setup (y);
		foreach (ParticleSystem particle in moveParticles)
		{
			particle.Play();
		}
	}

	public void Shoot(Transform shootPlace, int bulletIndex)
	{
		Setup(0f);
		this.bulletIndex = bulletIndex;
		cachedTransform.position = shootPlace.position;
		cachedTransform.rotation = shootPlace.rotation;
	}

	protected override void Disable()
	{
		base.Disable();

		iTween.Stop(gameObject);

		foreach (ParticleSystem particle in moveParticles)
		{
			particle.Stop();
		}
	}
}
