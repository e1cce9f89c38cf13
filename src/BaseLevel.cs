/*
 * Abstract level asset that derives its length, difficulty, rewards and enemy counts by summing
 * over its waves and skipping null ones, then scaling by complexity or drop. Subclasses supply
 * names, unlock rules and mean targets. An optional randomEnemyPrefab, spawned every
 * randomEnemyInterval, adds floor(Duration / interval) extra enemies to the elixir and count
 * totals. Those figures therefore follow Duration, which subclasses may override.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public abstract class BaseLevel : ScriptableObject {
    /// <summary>
    /// complexity scales the HPS figures; drop scales FillReward.
    /// </summary>
    public float complexity = 1;
	public float drop = 1;
	public Wave[] waves = new Wave[0];
    public float waveInterval = 1;
    
    public abstract string ShortName { get; }
    public abstract string MapName { get; }
    public abstract string LevelName { get; }
    public abstract bool IsOpen { get; }
    public abstract bool IsNew { get; }
    public abstract string EventPrefix { get; }
    public abstract Cash VictoryBonus { get; }
    
    public virtual float Duration {
        get {
            // Starts at minus one interval so that n waves contribute only n-1 gaps: three waves
            // of duration 30 with interval 5 give -5 + 3 × 35 = 100.
            var t = -waveInterval;
            foreach (var wave in waves) {
                if (wave == null)
                    continue;
                t += wave.Duration + waveInterval;
            }
            return t;
        }
    }

    public float HPS {
        get {
            float hps = 0;
            foreach (var wave in waves) {
                if (wave == null)
                    continue;
                hps += wave.HPS;
            }
            // The divisor is the full array length, nulls included; an empty array gives 0/0,
            // which is NaN for floats.
            return hps / waves.Length * complexity;
        }
    }
    public float MinHPS {
        get {
            // With no non-null waves, the float.MaxValue seed is returned, scaled by complexity.
            var result = float.MaxValue;
            foreach (var wave in waves) {
                if (wave == null)
                    continue;
                result = Mathf.Min(result, wave.HPS);
            }
            return result * complexity;
        }
    }
    public float MaxHPS {
        get {
            var result = 0f;
            foreach (var wave in waves) {
                if (wave == null)
                    continue;
                result = Mathf.Max(result, wave.HPS);
            }
            return result * complexity;
        }
    }

    public int Count {
        get {
            var result = 0;
            foreach (var wave in waves) {
                if (wave == null)
                    continue;
                result += wave.Count;
            }
            return result;
        }
    }

	public virtual float FillReward() {
		var reward = 0f;
		foreach (var wave in waves)
			if (wave != null)
				reward += wave.FillReward();
				
		return reward * drop;
	}
    
    public float FillElixir() {
        var reward = 0f;
        foreach (var wave in waves)
            if (wave != null)
                reward += wave.FillElixir();
        if(randomEnemyPrefab == null)
            return reward;
        // Adds one random enemy per whole interval of Duration: Duration 100 with interval 15
        // gives 6 extra spawns, each adding the elixir rate BonusGenerator.GetRate returns for
        // that prefab.
        var count = Mathf.FloorToInt(Duration / randomEnemyInterval);
        return reward + count * BonusGenerator.GetRate(randomEnemyPrefab.customRates, DropType.Elixir, 0.2f);
    }
    
    public abstract float MeanHPS { get; }
    
    public abstract int MeanReward { get; }
    
    /// <summary>
    /// Merges each wave's peak simultaneous counts into info; the random enemy reserves only 2 more
    /// of its type, unlike FillCount, which adds its whole spawn total.
    /// </summary>
    public void FillInfo(Dictionary<MobType, EnemyInfo> info) {
        foreach (var wave in waves)
            wave.FillInfo(info);
        if(randomEnemyPrefab == null)
            return;
        if (info.ContainsKey(randomEnemyPrefab.type))
            info[randomEnemyPrefab.type].maxCount += 2;
        else
            info[randomEnemyPrefab.type] = new EnemyInfo(randomEnemyPrefab, 2);
    }
    
    /// <summary>
    /// Accumulates total spawn counts, adding the same floor(Duration / randomEnemyInterval) random
    /// spawns that FillElixir uses.
    /// </summary>
    public void FillCount(Dictionary<MobType, EnemyInfo> info) {
        foreach(var wave in waves)
            wave.FillCount(info);
        if(randomEnemyPrefab == null)
            return;
        var count = Mathf.FloorToInt(Duration / randomEnemyInterval);
        if (info.ContainsKey(randomEnemyPrefab.type))
            info[randomEnemyPrefab.type].maxCount += count;
        else
            info[randomEnemyPrefab.type] = new EnemyInfo(randomEnemyPrefab, count);
    }

    public string GetMonstersByClass(MobClass mobClass = MobClass.Any) {
        var mobCounts = new Dictionary<MobType, EnemyInfo>();
        FillCount(mobCounts);
        var keys = new List<MobType>(mobCounts.Keys);
        // The negated comparison sorts types by descending total count.
        keys.Sort((firstKey, nextKey) => -mobCounts[firstKey].maxCount.CompareTo(mobCounts[nextKey].maxCount));
        var s = new StringBuilder();
        foreach(var key in keys) {
            if(mobClass != MobClass.Any && key.GetClass() != mobClass)
                continue;
            s.AppendFormat("{0}({1}), ", key.GetCode(), mobCounts[key].maxCount);
        }
        // Removes the trailing ", " after the last entry, leaving code(count) entries separated by
        // commas; if nothing matches, the result is an empty string.
        if(s.Length > 0)
            s.Remove(s.Length-2, 2);
        return s.ToString();
    }
    
    /// <summary>
    /// When this is null, FillElixir, FillInfo and FillCount skip the random-enemy additions.
    /// </summary>
    public Enemy randomEnemyPrefab;
    public float randomEnemyInterval;
}
