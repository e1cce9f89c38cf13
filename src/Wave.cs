/*
 * Wave asset made of packs, each a formation of one enemy prefab followed by a delay before the
 * next pack starts. Duration, HPS, Count and the reward totals are summed over the packs, skipping
 * null packs and null prefabs. FillInfo estimates the peak number of simultaneous enemies per type
 * by giving each pack a window of 800 divided by its speed. GeneratePack builds a random pack from
 * a MobRates table and appends it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Wave : ScriptableObject {
	public struct MobData {
		public float start, end;
		public Enemy prefab;
		public int count;
		/// <summary>
		/// Window ends are inclusive, so a pack is counted at exactly start and at exactly end.
		/// </summary>
		public int GetCountAt(float t) { return start <= t && t <= end ? count : 0; }
	}

    [Serializable]
	public class WavePack {
		public Formation.Type formation;
		public int size, width;
		public Enemy prefab;
		public float delay;
        
		public List<SpawnInfo> Spawn() {
			return Formation.SpawnFormation(prefab, formation, size, width);
		}

		public int Count { get { return Formation.Size(formation, size, width); } }
		public MobData GetMobData(float currentTime) {
			return new MobData  {
				start = currentTime,
				end = currentTime + 800f / prefab.Speed,
				prefab = prefab,
				count = Count,
			};
		}
	}
    
    #region Pack RO data
    public List<WavePack> packs = new List<WavePack>();
    #endregion
	
	public float Duration {
		get {
			// A wave with exactly one pack gets a fixed length: 180 for a FlyBoss and 300 for
			// anything else.
			if(packs.Count == 1 && packs[0] != null && packs[0].prefab != null) {
				var type = packs[0].prefab.type;
				if(type == MobType.FlyBoss)
					return 180f;
				else
					return 300f;
				}

			float time = 0, speed = 0;
			var packsCount = packs.Count;
			foreach(var pack in packs) {
				if(pack == null || pack.prefab == null) {
					packsCount--;
					continue;
				}
				time += pack.delay;
				speed += pack.prefab.Speed;
			}
			if(speed > 0)
				time += 800f * packsCount / speed;
			return time;
		}
	}
	
	public float HPS {
		get {
			float hp = 0, delay = 0;
			foreach(var pack in packs) {
				if(pack == null || pack.prefab == null)
					continue;
				hp += pack.Count * pack.prefab.MaxHp;
				delay += 0.6f * WorldRoot.W / pack.prefab.Speed + pack.delay;
			}

			// Total pack hit points divided by Duration.
			return hp / Duration;
		}
	}

	public int Count {
		get {
			var result = 0;
			foreach(var pack in packs) {
				if(pack == null || pack.prefab == null)
					continue;
				result += pack.Count;
			}
			return result;
		}
	}
	
	public float FillReward() {
		var reward = 0f;
		foreach(var pack in packs) {
			if(pack == null || pack.prefab == null)
				continue;
		    reward += pack.Count * pack.prefab.Gold * BonusGenerator.GetRate(pack.prefab.customRates, DropType.Coins, .3f);
		}
		return reward;
	}
	
    public float FillElixir() {
        var reward = 0f;
		foreach(var pack in packs) {
			if(pack == null || pack.prefab == null)
				continue;
		    reward += pack.Count * BonusGenerator.GetRate(pack.prefab.customRates, DropType.Elixir, 0.2f);
        }
		return reward;
	}
	
	public void FillInfo(Dictionary<MobType, EnemyInfo> info) {
		var requiredTypes = new HashSet<MobType>();
		var currentMobs = new List<MobData>();
		var currentTime = 0f;
		
		foreach(var pack in packs) {
			if(pack == null || pack.prefab == null)
				continue;
			// Each pack's window opens at the sum of the delays of the packs before it.
			currentMobs.Add(pack.GetMobData(currentTime));
			requiredTypes.Add(pack.prefab.type);
			currentTime += pack.delay;
			
			// Entries must exist before the sampling loop below reads and updates them.
			if(!info.ContainsKey(pack.prefab.type))
				info[pack.prefab.type] = new EnemyInfo(pack.prefab, 0);
		}
		
		const int divideTimes = 100;
		// Samples 101 evenly spaced times from 0 to the sum of all pack delays; if every delay is
		// 0, all samples fall at time 0.
		var step = currentTime / divideTimes;

		foreach(var type in requiredTypes) {
			for(var i = 0; i <= divideTimes; i++) {
				var count = 0;
				foreach(var mob in currentMobs)
					if(mob.prefab.type == type)
						count += mob.GetCountAt(step * i);
				info[type].maxCount = Mathf.Max(info[type].maxCount, count);
			}
			// The peak, which already includes any larger value earlier calls left in info, gets
			// 20% headroom and is rounded, so 5 becomes 6.
			info[type].maxCount = Mathf.RoundToInt(info[type].maxCount * 1.2f);
		}
	}
	
	/// <summary>
	/// Adds every spawned enemy rather than the peak, creating an entry the first time a type
	/// appears.
	/// </summary>
	public void FillCount(Dictionary<MobType, EnemyInfo> info) {
		foreach(var pack in packs) {
			if(pack == null || pack.prefab == null)
				continue;
			if(info.ContainsKey(pack.prefab.type))
				info[pack.prefab.type].maxCount += pack.Count;
			else
				info[pack.prefab.type] = new EnemyInfo(pack.prefab, pack.Count);
		}
	}
    
    public WavePack GeneratePack(MobRates rates, float packHealthToDelay, int sizeWidthSum) {
        var pack = new WavePack();
        pack.prefab = Enemy.MobTypeToPrefab(rates.RandomMob);
        pack.formation = Formation.GetRandomType();
        switch(pack.formation) {
            case Formation.Type.Single: case Formation.Type.Center:
                break;
            default:
                // Unity's integer Random.Range excludes its upper bound: sizeWidthSum 5 with
                // maxFormationCount 3 gives size 1 or 2, and therefore width 4 or 3. Single and
                // Center leave size and width at 0, and Size still counts them as 1.
                pack.size = UnityEngine.Random.Range(1, Mathf.Min(sizeWidthSum-1, pack.prefab.maxFormationCount));
                pack.width = Mathf.Max(1, sizeWidthSum - pack.size);
                break;
        }
        // The delay grows with the square root of the pack's total hit points, plus one: factor
        // 0.5, MaxHp 50 and count 2 give 0.5 × 10 + 1 = 6.
        pack.delay = packHealthToDelay * Mathf.Sqrt(pack.prefab.MaxHp * pack.Count) + 1f;
        packs.Add(pack);
        return pack;
    }
}
