/*
 * Manages the survival mode. Each finished wave multiplies difficulty by 1.2, and progress is the
 * share of the current wave's enemies killed. The kill counters reset at every wave start.
 */
using UnityEngine;

public class SurvivalGameManager : BaseGameManager 
{
    int totalCount = 0;
    int killedThisLevel = 0;
    /// <summary>
    /// Grows 20% after each wave, raising difficulty.
    /// </summary>
    private float complexityModifier = 1f;

    new public static SurvivalGameManager Instance
    {
        get
        {
            return (SurvivalGameManager)instance;
        }
    }

    public override float LevelProgress
    {
        get
        {
            // Share of the current wave killed; a wave with zero enemies counts as 1.
            return totalCount == 0 ? 1f : Mathf.Clamp01((float)killedThisLevel / totalCount);
        }
    }

    
    public GeneratedLevelSpawn Spawn { get { return spawn as GeneratedLevelSpawn; } }

    protected override float CalculateComplexity()
    {
        // After three waves the modifier is 1.2³ = 1.728 times level.complexity.
        return complexityModifier * level.complexity;
    }

    protected override BackgroundType GetBackgroundType()
    {
        return BackgroundType.Simple;
    }

    protected override void Awake()
    {
        if (level == null)
        {
            Debug.LogWarning("Level is not set.");

            if (Spawn.level != null) level = Spawn.level;
            else
            {
                gameObject.SetActive(false);
                return;
            }
        }

        // Subscribed before base.Awake. Spawn.level gets the manager's level cast with "as", so it
        // is null if the level is not a SurvivalLevel.
        Spawn.onEndWave += OnEndWave;
        Spawn.level = level as SurvivalLevel;

        base.Awake();
    }

    protected override void OnStartWave(Wave wave)
    {
        // Reset here so the kill share covers only this wave.
        killedThisLevel = 0;
        totalCount = wave.Count;

        base.OnStartWave(wave);
    }

    void OnEndWave(Wave wave)
    {
        complexityModifier *= 1.2f;
	}

    protected override void OnEnemyDeath(Enemy enemy)
    {
        // Counts every reported death, whichever wave the enemy came from.
        killedThisLevel++;
        base.OnEnemyDeath(enemy);
    }
}
