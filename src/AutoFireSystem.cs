/*
 * Aims an automatic turret at the living enemy with the highest threat score and lets it fire only
 * while such a target exists. UpdateDirection, called from the base class Update, scores every
 * enemy with GetThreatLevel and stores in hasEnemy whether one was found. OneShot reads that flag.
 */
using UnityEngine;

public class AutoFireSystem : BasePlayerFireSystem 
{
	private bool hasEnemy = false;

	protected override Weapon GetWeapon()
	{
		return Feature.GetSkill("towers") as Weapon;
	}

	protected override void UpdateDirection()
	{
		Vector3 position = cachedTransform.position;
		// Starting at float.MinValue means any living enemy is chosen, even one scored -10.
		float threatLevel = float.MinValue;

		Enemy enemyTarget = null;
		foreach (Enemy enemy in Enemy.all)
		{
			if (enemy.IsDead) 
				continue;
			
			float level = GetThreatLevel(enemy);
			if (level > threatLevel)
			{
				threatLevel = level;
				enemyTarget = enemy;
			}
		}

		hasEnemy = enemyTarget != null;

		if (hasEnemy)
			SetDirection((enemyTarget.cachedTransform.position - position).normalized);
	}

	public override void OneShot()
	{
		if (hasEnemy)
			base.OneShot();
	}
	
	private float GetThreatLevel(Enemy enemy)
	{
		if (enemy is Boss)
			return -5f;

		float age = Time.time - enemy.spawnTime;
		if (age < 2f)
			return -10f;

		if (enemy is Kamikadze)
			return 100f + age;
		
		float verticalDist = WorldRoot.H / 8f;
		// koeff is 1 within H/8 vertically and falls off inversely beyond it: with H = 800 the
		// limit is 100, so a vertical gap of 200 gives 100 / 200 = 0.5.
		float koeff = verticalDist / Mathf.Max(verticalDist, Mathf.Abs(cachedTransform.position.y - enemy.cachedTransform.position.y));

		if (enemy is MeleeEnemy)
		{
			float distance = Mathf.Abs(Base.Root.position.x - enemy.cachedTransform.position.x);
			float timeToAttack = distance / enemy.Speed;
			return enemy.Str / (timeToAttack + 1f) * koeff;
		}

		if (enemy is RangeEnemy)
		{
			// Ranged threat grows with the square of the time since spawn.
			return enemy.Str * age * age * koeff;
		}
		
		return 0f;
	}
}
