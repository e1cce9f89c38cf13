using System.Collections.Generic;
using UnityEngine;
using FiniteStateMachine;

/// <summary>
/// Base of every creature: a state machine of idle, move, attack and death, damage with knockback,
/// stun and tint, death with its drop, and the return to the pool.
/// </summary>
public class Enemy : RecyclableObject {
	protected const string IDLE = "idle", MOVE = "move", ATTACK = "attack", DEATH = "death", BIRTH = "birth";

	/// <summary>
	/// Every enemy set up and not yet disabled; the dead stay here until they are recycled.
	/// </summary>
	public static List<Enemy> all = new List<Enemy>();

	// set from prefab
	public MobType type;
	public float life = 100, strength = 10, constitution = 1, speed = 50, gold = 10, width = 60, interval = 60;
	public int maxFormationCount = 3;
	public BaseDropRate[] customRates = new BaseDropRate[0];
	public Transform capralRune;

	[HideInInspector]
	public float hp, spawnTime;
	[HideInInspector]
	public Transform cachedTransform;
	public OnEnemyAction onDeath;

	protected StateMachine stateMachine;
	protected SmoothMoves.BoneAnimation anim;
	protected EnemySounds sounds;
	protected Transform gotHitEffectTransform;
	protected ParticleSystem gotHitEffectParticles;
	protected Vector3 extends;
	protected bool arrived;

	float modifier = 1, stunEnd;
	bool isDead;
	string clip;
	BoxCollider2D box;

	public float MaxHp { get { return life * modifier; } }
	public float Str { get { return strength * modifier; } }
	public float Con { get { return constitution * modifier; } }
	public float Speed { get { return speed; } }
	public float Gold { get { return gold; } }
	public float Width { get { return width; } }
	public float Interval { get { return interval; } }
	public bool IsDead { get { return isDead; } }

	public static bool AreAllDead {
		get {
			foreach (var e in all) {
				if (!e.isDead) return false;
			}
			return true;
		}
	}

	public static Enemy FindClosest(Vector3 p, float maxDist, Enemy exclude) {
		Enemy best = null;
		foreach (var e in all) {
			float d = Vector3.Distance(p, e.cachedTransform.position);
			if (!e.isDead && e != exclude && d <= maxDist) {
				maxDist = d;
				best = e;
			}
		}
		return best;
	}

	/// <summary>
	/// Enemy prefabs are resources named "Enemies/" + type, e.g. "Enemies/Golem".
	/// </summary>
	public static Enemy MobTypeToPrefab(MobType t) {
		return Resources.Load<GameObject>("Enemies/" + t).GetComponent<Enemy>();
	}

	public override void OnCreate(RecycleDelegate onRecycle) {
		base.OnCreate(onRecycle);
		cachedTransform = transform;
		Init();
	}

	void OnDestroy() {
		all.Remove(this);
	}

	//----------------------------------------------------------------
	/// <summary>
	/// Runs once per instance: subclasses add states to the machine built here.
	/// </summary>
	public virtual void Init() {
		anim = GetComponentInChildren<SmoothMoves.BoneAnimation>(true);
		anim.RegisterUserTriggerDelegate(e => {
			// A stunned or stopped enemy ignores its clip events.
			if (enabled && stunEnd == 0) OnAnimationEvent(e);
		});
		sounds = GetComponent<EnemySounds>();
		box = GetComponent<BoxCollider2D>();
		extends = box.bounds.extents;
		gotHitEffectTransform = cachedTransform.FindChild("GotHit");
		if (gotHitEffectTransform != null) gotHitEffectParticles = gotHitEffectTransform.GetComponent<ParticleSystem>();

		stateMachine = new StateMachine(
			State.WithName(IDLE).AddTriggers(
				Trigger.WithName("toAttack").ToState(ATTACK).WithCondition(CanAttack),
				Trigger.WithName("toMove").ToState(MOVE).WithCondition(NeedMove)),
			State.WithName(MOVE).AddEntryActions(PlayAnimationAction(MOVE)).AddCurrentActions(Move).AddTriggers(
				Trigger.WithName("toAttack").ToState(ATTACK).WithCondition(CanAttack),
				Trigger.WithName("toIdle").ToState(IDLE).WithCondition(() => arrived && !NeedMove())),
			State.WithName(ATTACK),
			State.WithName(DEATH).AddEntryActions(PlayAnimationAction(DEATH)));
		stateMachine.AddGlobalTrigger(Trigger.WithName("idle").ToState(IDLE), Trigger.WithName("die").ToState(DEATH));
	}

	/// <summary>
	/// Per spawn: full life, at the spawn point on line y, idle; the machine runs from the next Update.
	/// </summary>
	public virtual void Setup(float y) {
		hp = MaxHp;
		isDead = arrived = false;
		enabled = box.enabled = true;
		spawnTime = Time.time;
		stunEnd = 0;
		Tint(Color.white);
		if (!all.Contains(this)) all.Add(this);

		var spawn = BaseGameManager.instance != null ? BaseGameManager.instance.spawn.spawnPoint : null;
		var at = spawn != null ? spawn.position : new Vector3(WorldRoot.Right + extends.x, 0);
		cachedTransform.position = new Vector3(at.x, at.y + y, cachedTransform.position.z);

		stateMachine.Clear();
		stateMachine.SetCurrentState(stateMachine[IDLE]);
		UpdateLife();
	}

	public void SetStatsModifier(float m) {
		modifier = m;
	}

	protected virtual void Update() {
		if (stunEnd > 0) {
			if (Time.time < stunEnd) return;
			stunEnd = 0;
			iTween.Resume(gameObject);
		}
		stateMachine.Update();
	}

	/// <summary>
	/// Stops moving and attacking when the game is over.
	/// </summary>
	public void EndGame() {
		enabled = false;
	}

	public bool InState(string s) {
		return stateMachine.CurrentStateName == s;
	}

	//----------------------------------------------------------------
	protected virtual bool CanAttack() {
		return false;
	}

	protected virtual bool NeedMove() {
		return cachedTransform.localPosition.x > GetDestination();
	}

	/// <summary>
	/// The ship's front: the ship is WorldRoot.BW wide from the left edge.
	/// </summary>
	protected virtual float GetDestination() {
		return WorldRoot.Left + WorldRoot.BW + extends.x;
	}

	void Move() {
		if (NeedMove()) {
			cachedTransform.localPosition += new Vector3(-Speed * Time.deltaTime, 0);
		} else {
			OnArrived();
		}
	}

	protected virtual void OnArrived() {
		arrived = true;
	}

	//----------------------------------------------------------------
	public void BulletHit(Bullet bullet, Vector3 point) {
		var effect = bullet.ProcessHit(point);
		if (effect == null) return;
		ApplyDamage(effect);
		GotHitEffect(bullet, point);
	}

	public void ApplyDamage(float damage) {
		ApplyDamage(damage, 0, Vector3.zero);
	}

	public void ApplyDamage(float damage, float knockback, Vector3 direction) {
		ApplyDamage(new DamageEffect { damage = damage, knockback = knockback, direction = direction, critical = 1 });
	}

	public virtual void ApplyDamage(DamageEffect effect) {
		if (isDead) return;
		hp -= effect.damage;
		// Bosses stand their ground; others are pushed by knockback / Con, e.g. 30 / 3 = 10 units.
		bool push = effect.knockback > 0 && !(this is Boss);
		if (push) cachedTransform.localPosition += new Vector3(effect.direction.x * effect.knockback / Mathf.Max(1f, Con), 0);
		AddAnimation(push ? "knockback" : "hit");
		if (sounds != null) sounds.PlayForTag("VoiceGotHit", sounds.voiceGotHitGroup);
		UpdateLife();
		if (hp <= 0) StartDeath();
	}

	void ResumeClip() {
		if (InState(MOVE)) PlayAnimation(clip);
	}

	protected virtual void GotHitEffect(Bullet bullet, Vector3 position) {
		if (gotHitEffectTransform == null) return;
		gotHitEffectTransform.position = position + new Vector3(0, 0, WorldRoot.gotHitLayer);
		gotHitEffectParticles.Emit(5);
	}

	public void ApplyColor(Color color, float duration) {
		Tint(color);
		CancelInvoke("ResetColor");
		Invoke("ResetColor", duration);
	}

	void ResetColor() {
		Tint(Color.white);
	}

	void Tint(Color color) {
		foreach (var r in GetComponentsInChildren<Renderer>()) r.material.color = color;
	}

	/// <summary>
	/// Stuns for duration: no moving, no attacking, tweens paused; the effect follows the enemy.
	/// </summary>
	public void ApplyPowerEffect(float duration, GameObject effect = null) {
		if (isDead) return;
		if (effect != null) effect.transform.parent = cachedTransform;
		stunEnd = Mathf.Max(stunEnd, Time.time + duration);
		iTween.Pause(gameObject);
	}

	protected virtual void UpdateLife() {
	}

	protected virtual void OnTriggerEnter2D(Collider2D other) {
		if (isDead) return;
		var body = other.attachedRigidbody;
		if (body != null && body.GetComponent<PowerEffect>() != null) {
			PowerEffect.ApplyPower(other, this);
		} else if (other.gameObject.layer == 11) {
			var bullet = other.GetComponent<Bullet>();
			if (bullet != null && !bullet.useRayCast) BulletHit(bullet, cachedTransform.position);
		}
	}

	//----------------------------------------------------------------
	/// <summary>
	/// Killed: the death state, onDeath, then the drop; recycled after RecycleDelay.
	/// </summary>
	protected virtual void StartDeath() {
		isDead = true;
		stateMachine.Clear();
		stateMachine.PushEvent("die");
		stateMachine.Update();
		Die(true);
		if (BonusGenerator.instance != null) BonusGenerator.instance.Generate(this);
	}

	/// <summary>
	/// Gone with no kill and no drop.
	/// </summary>
	protected void Disappear() {
		Die(false);
	}

	protected void Die(bool raise) {
		isDead = true;
		box.enabled = false;
		CancelInvoke();
		iTween.Stop(gameObject);
		if (raise && onDeath != null) onDeath(this);
		Invoke("Disable", RecycleDelay);
	}

	protected virtual float RecycleDelay {
		get { return ClipLength(DEATH) + 2; }
	}

	protected virtual void Disable() {
		all.Remove(this);
		CancelInvoke();
		Recycle();
	}

	//----------------------------------------------------------------
	protected virtual void OnAnimationEvent(SmoothMoves.UserTriggerEvent triggerEvent) {
	}

	protected virtual void PlayAnimation(string name) {
		clip = name;
		if (anim[name] != null) anim.Play(name);
	}

	/// <summary>
	/// A reaction clip, played over walking only so that no attack, birth or spawn clip and its
	/// events are cut short; the walk clip resumes after it.
	/// </summary>
	protected virtual void AddAnimation(string name) {
		if (!InState(MOVE) || clip == null || anim[name] == null) return;
		string moving = clip;
		PlayAnimation(name);
		clip = moving;
		CancelInvoke("ResumeClip");
		Invoke("ResumeClip", ClipLength(name));
	}

	protected float ClipLength(string name) {
		var c = anim[name];
		return c != null ? c.length : 0;
	}

	protected Action PlayAnimationAction(string clip) {
		return () => PlayAnimation(clip);
	}

	protected Action InvokeOnAnimationEndAction(string clip, string method) {
		return () => Invoke(method, ClipLength(clip));
	}

	protected Action CancelInvokeAction(string method) {
		return () => CancelInvoke(method);
	}

	/// <summary>
	/// Back to idle on the next Update, running idle's entry again.
	/// </summary>
	protected void ReturnToIdle() {
		if (!isDead) stateMachine.PushEvent("idle");
	}
}
