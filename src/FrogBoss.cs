/*
 * Runs a frog boss that stays put and bites the base when in range. It heals by draining its own
 * mobs and uses special attacks to summon children or kamikadze. Setup places it and forces the
 * birth state. Idle then checks the heal and special triggers. Heal starts the Healing coroutine,
 * and the special state plays attack1 or attack3. In that state, Spawn and Call animation events
 * release five children or five kamikadze. For ultimateTime (180 seconds) after spawning, the boss
 * neither moves nor plays its hit animation.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class FrogBoss : Boss
{
	const string SPECIAL = "special";
	const string HEAL = "heal";
	const float ultimateTime = 180f;
	const float healCooldown = 20f;
	const float attackCooldown = 15f;
	
	public GameObject childPrefab;
	public GameObject kamikadzePrefab;
	ObjectPool<FrogMonster> childPool;
	ObjectPool<Kamikadze> kamikadzePool;
	
	public GameObject healEffect;
	public GameObject elixirEffect;
	
	float nextHealTime;
	float nextSpecialTime;
	Transform healSpot;
	public float attackRange = 100f;
	protected override bool CanAttack()
	{
		// With x at 280 and attackRange 100, the boss attacks when 180 is below GetDestination().
		return cachedTransform.localPosition.x - attackRange < GetDestination();
	}

	protected override bool NeedMove()
	{
		// The boss may move only once 180 seconds have passed since spawnTime, and then only if
		// the base class also asks for it.
		return (Time.time - spawnTime > ultimateTime) && base.NeedMove();
	}
	
	public override void Init()
	{
		base.Init();
		healSpot = anim.GetBoneTransform("HealSpot");

		var birthState = FiniteStateMachine.State.WithName(BIRTH)
						.AddEntryActions(new Action[]
						{
							PlayAnimationAction("jump"),
							InvokeOnAnimationEndAction("jump", "ReturnToIdle")
						})
						.AddExitActions(CancelInvokeAction("ReturnToIdle"));
		
		stateMachine[ATTACK].AddEntryActions(new Action[]
							{
								PlayAnimationAction("bite"),
								InvokeOnAnimationEndAction("bite", "ReturnToIdle")
							})
							.AddExitActions(CancelInvokeAction("ReturnToIdle"));

		var healTrigger = FiniteStateMachine.Trigger.WithName("idleToHeal").ToState(HEAL)
					.WithCondition(() => Time.time > nextHealTime && hp / MaxHp < 0.8f && GetCountOfMobs() > 2);
		
		var healState = FiniteStateMachine.State.WithName(HEAL)
							.AddEntryActions(new Action[]
							{
								PlayAnimationAction("attack2"),
								InvokeOnAnimationEndAction("attack2", "ReturnToIdle"),
								Heal
							})
							.AddExitActions(CancelInvokeAction("ReturnToIdle"));
		
		var specialTrigger = FiniteStateMachine.Trigger.WithName("idleToSpecial").ToState(SPECIAL)
			.WithCondition(() => Time.time > nextSpecialTime);
		
		var specialState = FiniteStateMachine.State.WithName(SPECIAL)
			.AddEntryActions(new Action[]
			{
				() => 
				{
					var special = Random.value > 0.5f ? "attack1" : "attack3";
					
					PlayAnimation(special);
					// InvokeOnAnimationEndAction returns an action, which is called at once so the
					// state returns to idle after the chosen animation.
					InvokeOnAnimationEndAction(special, "ReturnToIdle")();
					
					// The next special comes attackCooldown (15 seconds) after this one starts;
					// the first comes 4 seconds after Setup.
					nextSpecialTime = Time.time + attackCooldown;
				}
			})
			.AddExitActions(CancelInvokeAction("ReturnToIdle"));
		
		stateMachine[IDLE].AddEntryActions(PlayAnimationAction(IDLE)).AddTriggers(healTrigger, specialTrigger);
		
		stateMachine.AddStates(birthState, specialState, healState);

		childPool = new ObjectPool<FrogMonster>(BaseGameManager.instance.gameObject, childPrefab, 10);		
		kamikadzePool = new ObjectPool<Kamikadze>(BaseGameManager.instance.gameObject, kamikadzePrefab, 5);
	}
	
	public override void Setup(float y)
	{
		base.Setup(y);
		nextSpecialTime = Time.time + 4;	
		cachedTransform.localPosition = new Vector3(280, -20, cachedTransform.localPosition.z);
		// Starting in birth plays the jump animation before the boss reaches idle.
		stateMachine.SetCurrentState(stateMachine[BIRTH]);
	}
	
	protected override void OnAnimationEvent(SmoothMoves.UserTriggerEvent triggerEvent)
	{
		base.OnAnimationEvent(triggerEvent);
		
		if (triggerEvent.tag.Equals("Shake"))
		{
			Util.ShakeCamera();
		}
		
		if (InState(ATTACK) && triggerEvent.tag.Equals("ApplyDamage") )
		{
			Base.instance.ApplyDamage(Str, false);
		}
		
		if (InState(SPECIAL))
		{
			if (triggerEvent.tag.Equals("Spawn"))
			{
				StartCoroutine("SpawnChildren");
			}
			
			if (triggerEvent.tag.Equals("Call"))
			{
				// Each kamikadze gets its own index, which selects its own call path in
				// Kamikadze.Setup.
				for (int i = 0; i < 5; i++)
				{
					var kamikadze = kamikadzePool.Spawn();   
					kamikadze.name = "Kamikadze of " + name + " " + i;
					kamikadze.SetStatsModifier(BaseGameManager.Complexity);
					kamikadze.Setup(this, i);
				}
			}
		}
		
	}
	
	protected override void AddAnimation(string name)
	{
		// Hit reactions are skipped until ultimateTime has passed since spawning.
		if (name.Equals("hit") && Time.time < spawnTime + ultimateTime) return;
		base.AddAnimation(name);
	}
	
	void Heal()
	{
		// The cooldown counts from when healing starts, not from when it ends.
		nextHealTime = Time.time + healCooldown;
		StartCoroutine("Healing");
	}
	
	bool BadForHealing(Enemy enemy)
	{
		// Excludes dead mobs, kamikadze, the boss itself and mobs still being born, as well as any
		// enemy whose x exceeds 20.
		return enemy.cachedTransform.position.x > 20f || enemy.IsDead || enemy is Kamikadze || enemy == this || enemy.InState(BIRTH);
	}
	
	int GetCountOfMobs()
	{
		int count = 0;
		foreach (var e in Enemy.all)
		{
			if (BadForHealing(e)) continue;
			
			++count;
		}
		
		return count;
	}
	
	IEnumerator Healing()
	{
		yield return new WaitForSeconds(1f);
		
		// Drains up to two victims, one after another, and stops early if the boss leaves the heal
		// state.
		for (int i = 0; InState(HEAL) && i < 2; i++)
		{
			List<Enemy> victims = new List<Enemy>();
			
			foreach (var e in Enemy.all)
			{
				if (BadForHealing(e)) continue;
				
				victims.Add(e);				
			}
			
			if (victims.Count == 0)
			{
				// An empty pass still uses up one of the two passes.
				continue;
			}
			
			var victim = victims.GetRandom();
			var position = victim.cachedTransform.position + new Vector3(0, 0, -1);
			victim.ApplyPowerEffect(1.5f);
			victim.ApplyColor(Color.blue, 1.5f);
			
			// Each victim is drained twice while it lives. Each drain takes 20 percent of its
			// current hp and gives the boss 5 percent of MaxHp, capped at MaxHp. A victim with 100
			// hp loses 20, then 16.
			for (int j = 0; !victim.IsDead && j < 2; j++)
			{
				var go = Instantiate(elixirEffect, position, Quaternion.identity) as GameObject;
				Destroy(go, 2f);
				yield return new WaitForSeconds(0.1f);
				
				victim.ApplyDamage(victim.hp * 0.2f);
				// The elixir effect flies from the victim to the HealSpot bone over 0.65 seconds,
				// the same time as the wait that follows.
				LeanTween.move(go, healSpot.position, 0.65f).setEase(LeanTweenType.easeInQuad);
				hp = Mathf.Min(MaxHp, hp + MaxHp * 0.05f);
				yield return new WaitForSeconds(0.65f);
			}
		}
	}
	
	
	IEnumerator SpawnChildren()
	{
		for (int i = 0; i < 5; i++)
		{
			var child = childPool.Spawn();	
			child.name = "Child #" + i + " of " + name;
			child.SetStatsModifier(BaseGameManager.Complexity);
			child.Setup(0);
			// Children appear 0.1 seconds apart, so five take about half a second.
			yield return new WaitForSeconds(0.1f);
		}
	}
}
