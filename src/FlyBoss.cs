/*
 * Runs a flying boss. It enters along the "Fly Appear" iTween path, then alternates timed attacks
 * and teleports. Attack and teleport times start at float.MaxValue, so neither can fire until
 * OnArrived sets real times once the entry tween completes. A Teleport animation event moves the
 * boss to a random point at least teleportMinDistance away and may drop an egg at the old spot. A
 * Shoot event fires every fire system. Damage is ignored while the boss is moving in or
 * teleporting.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class FlyBoss : Boss
{
	const float attackCooldown = 3;
	const float teleportCooldown = 1.5f;
	const float teleportMinDistance = 150f;
	const string TELEPORT = "teleport";
	
	public EnemyFireSystem[] fireSystems;
	public AudioClip idleSound;
	public AudioSource idleSoundSource;
	public GameObject eggPrefab;
	ObjectPool<FlyEgg> eggPool;
	
	bool startedMovement;
	
    /// <summary>
    /// float.MaxValue keeps CanAttack and CanTeleport false until OnArrived replaces these times.
    /// </summary>
    float nextAttackTime = float.MaxValue;
    float nextTeleportTime = float.MaxValue;
	
	protected override bool CanAttack()
	{
		return nextAttackTime < Time.time;
	}
	
	bool CanTeleport()
	{
		return nextTeleportTime < Time.time;
	}

	protected override bool NeedMove()
	{
		// startedMovement is set in the move entry action, so after the first entry NeedMove stays
		// false and the entry tween is not restarted.
		return !startedMovement;
	}
	
	public override void Init()
	{
		base.Init();
		
		// Points every fire system toward negative x.
		foreach (var fs in fireSystems) fs.direction = new Vector3(-1, 0, 0);

		// Leaving the teleport state always schedules the next teleport, so the cooldown counts
		// from when each teleport ends.
		var teleportState = FiniteStateMachine.State.WithName(TELEPORT)
								.AddEntryActions(new Action[]
								{
									PlayAnimationAction("teleportation"),
									InvokeOnAnimationEndAction("teleportation", "ReturnToIdle")
								})
								.AddExitActions(new Action[]
								{
									CancelInvokeAction("ReturnToIdle"),
									SetNextTeleportTime
								});
		stateMachine.AddStates(teleportState);
		
		var teleportTrigger = FiniteStateMachine.Trigger.WithName("OnTeleport").ToState(TELEPORT)
									.WithCondition(CanTeleport);
		
		// Idle checks the teleport trigger, which is guarded by CanTeleport, and plays the move
		// animation while the boss hovers.
		stateMachine[IDLE].AddTriggersBefore(teleportTrigger).AddEntryActions(PlayAnimationAction(MOVE));
		
        var appearPath = iTweenPath.GetPath("Fly Appear");
		stateMachine[MOVE].ClearActions().AddEntryActions(new Action[]
		{
			PlayAnimationAction(MOVE),
			() =>
			{
				startedMovement = true;
				iTween.MoveTo(gameObject, iTween.Hash(       
		            "path", appearPath,
		            "speed", Speed,
		            "movetopath", false,
		            "axis", "x",
		            "orienttopath", false,
		            "easetype", iTween.EaseType.linear,
		            "oncomplete", new Action(OnArrived)));
			}
		});
		
		// Leaving attack schedules the next attack, so the cooldown counts from when the bite
		// animation ends.
		stateMachine[ATTACK].AddEntryActions(new Action[]
		{
			PlayAnimationAction(ATTACK),
			InvokeOnAnimationEndAction(ATTACK, "ReturnToIdle")
		})
		.AddExitActions(new Action[]
		{
			SetNextAttackTime
		});
		
		eggPool = new ObjectPool<FlyEgg>(BaseGameManager.instance.gameObject, eggPrefab, 3);
	}
	
	public override void Setup(float y)
	{
		base.Setup(y);		
		var id = AudioManager.Play(idleSound, SoundGroup.None);
		// Routes the idle sound through the boss's own AudioSource, so StartDeath can stop it
		// directly.
		AudioManager.ReplaceAudioSource(id, idleSoundSource);
	}
	
    protected override void StartDeath()
	{
		base.StartDeath();
		if (idleSoundSource != null) idleSoundSource.Stop();
	}
	
	protected override void OnArrived()
	{
		base.OnArrived();
		// Moves the boss 5 units toward the camera once it has arrived.
		cachedTransform.localPosition += new Vector3(0, 0, -5);       
		// The first attack becomes possible 0.2 seconds after arrival; the teleport cooldown
		// starts at the same moment.
		nextAttackTime = Time.time + 0.2f;
		SetNextTeleportTime();
	}
	
	void SetNextTeleportTime()
	{
		nextTeleportTime = Time.time + Util.RandomByPercent(teleportCooldown, 0.3f);
	}
	
	void SetNextAttackTime()
	{
		nextAttackTime = Time.time + Util.RandomByPercent(attackCooldown, 0.1f);
	}
	
	public override void ApplyDamage(DamageEffect effect)
	{
		if (InState(TELEPORT) || InState(MOVE)) return;
		base.ApplyDamage(effect);
	}
	
	protected override void OnAnimationEvent(SmoothMoves.UserTriggerEvent triggerEvent)
	{
		base.OnAnimationEvent(triggerEvent);
		
		if (InState(TELEPORT) && triggerEvent.tag.Equals("Teleport"))
		{
			Vector3 destination;
			var previousPosition = cachedTransform.position;
			// Rerolls until the new point is at least 150 units away: from (100, 0), a candidate
			// at (150, 50) is about 70.7 away and is rejected.
			do
			{
				destination = new Vector3(Random.Range(-10f, 400f), Random.Range(-170f, 170f), previousPosition.z);
			}
			while (Vector3.Magnitude(destination - previousPosition) < teleportMinDistance);

			cachedTransform.position = destination;
			
			// Random.value is below 0.5 about half the time, and in that case no egg is dropped.
			if (Random.value < 0.5f) return;
			
			var egg = eggPool.Spawn();
			egg.name = "Egg of " + name;
			egg.SetStatsModifier(BaseGameManager.Complexity);
			egg.Setup(0);
			// Places the egg 80 units below the spot the boss left and 1 unit further back,
			// overriding the random position FlyEgg.Setup chose.
			egg.transform.position = previousPosition + new Vector3(0, -80, 1);
			
			LevelGameManager.Instance.CheckScan(egg);
		}
		
		if (InState(ATTACK) && triggerEvent.tag.Equals("Shoot"))
		{
			foreach (var fs in fireSystems)
			{
			    fs.OneShot();
			}
		}
	}
}
