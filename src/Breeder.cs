/*
 * Runs a melee enemy that, on a timer, stops to release kamikadze from a pool. Setup starts a
 * repeating Spawn call. Each call pushes OnSpawn, which moves the state machine from attack, move
 * or idle into the spawn state; that state plays its animation and returns to idle when it ends.
 * Animation events tagged StartSpawn and Spawn start the sound and pull kamikadze from the pool.
 * KamikadzeCheck then polls until enough of them exist and all are dead, and stops the sound.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Breeder : MeleeEnemy
{
	const string SPAWN = "spawn";
	
	public float kamikadzeInterval;
	public GameObject kamikadzePrefab;
	public AudioClip kamikadzeSound;
	public int kamikadzeCount = 3;
	public int kamikadzeSpawnTimes = 3;
	/// <summary>
	/// Holds the kamikadze released in the current spawn wave; it is cleared at each StartSpawn
	/// event, so it never holds more than one wave.
	/// </summary>
	List<Kamikadze> aliveKamikadze = new List<Kamikadze>();
	ObjectPool<Kamikadze> kamikadzePool;
	int spawnSoundId;
	int spawnTimes;

	public override void Init()
	{
		base.Init();
		
		var onSpawnTrigger = FiniteStateMachine.Trigger.WithName("OnSpawn").ToState(SPAWN);
		
		stateMachine[ATTACK].AddTriggersBefore(onSpawnTrigger);
		stateMachine[MOVE].AddTriggersBefore(onSpawnTrigger);
		stateMachine[IDLE].AddTriggersBefore(onSpawnTrigger);
		
		var spawnState = FiniteStateMachine.State.WithName(SPAWN)
							.AddEntryActions(new Action[]{PlayAnimationAction(SPAWN), InvokeOnAnimationEndAction(SPAWN, "ReturnToIdle")})
							.AddExitActions(new Action[]{CancelInvokeAction("ReturnToIdle")});
		stateMachine.AddStates(spawnState);
		// Entering attack or death cancels the Spawn timer, so spawning stops for good once the
		// breeder reaches the base or dies.
		stateMachine[ATTACK].AddEntryActions(CancelInvokeAction("Spawn"));
		stateMachine[DEATH].AddEntryActions(CancelInvokeAction("Spawn"));
		
		kamikadzePool = new ObjectPool<Kamikadze>(BaseGameManager.instance.gameObject, kamikadzePrefab, 5);
	}
	
	public override void Setup(float y)
	{
		base.Setup(y);
		spawnTimes = 0;
		// The first call comes after half an interval, then one every interval: with
		// kamikadzeInterval 10, Spawn runs at 5, 15 and 25 seconds.
		InvokeRepeating("Spawn", kamikadzeInterval / 2, kamikadzeInterval);
	}
	
	void Spawn()
	{
		stateMachine.PushEvent("OnSpawn");
		spawnTimes++;
		
		// Because the test is equality, the timer is cancelled on exactly the call that reaches
		// kamikadzeSpawnTimes; with 3, the third spawn is the last.
		if (spawnTimes == kamikadzeSpawnTimes)
		{
			CancelInvoke("Spawn");
		}
	}

	protected override void OnAnimationEvent(SmoothMoves.UserTriggerEvent triggerEvent)
	{
		base.OnAnimationEvent(triggerEvent);
		
		if (InState(SPAWN))
		{
			if (triggerEvent.tag.Equals("StartSpawn"))
			{
				aliveKamikadze.Clear();
				
				spawnSoundId = AudioManager.Play(kamikadzeSound, SoundGroup.None);
				InvokeRepeating("KamikadzeCheck", 0, 0.1f);
			}
			
			if (triggerEvent.tag.Equals("Spawn"))
			{
				var kamikadze = kamikadzePool.Spawn();  
				kamikadze.name = "Kamikadze of " + name;
				kamikadze.SetStatsModifier(BaseGameManager.Complexity);
				kamikadze.Setup(this);
				
				aliveKamikadze.Add(kamikadze);
			}
		}		
	}
	
	void KamikadzeCheck()
	{
		// Fewer tracked kamikadze than kamikadzeCount means the wave is still being spawned, so
		// polling continues.
		if (aliveKamikadze.Count < kamikadzeCount) return;
		
		foreach (var k in aliveKamikadze)
		{
			if (!k.IsDead) return;
		}
		
		AudioManager.StopById(spawnSoundId);
		CancelInvoke("KamikadzeCheck");
	}
}
