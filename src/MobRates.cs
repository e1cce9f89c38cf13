/*
 * Probability table over mob types whose setter keeps the total at or below 1; RandomMob draws a
 * type by walking the table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MobRates {
    public MobRates() {
        rates = new Dictionary<MobType, float>();
        // Seeding every plain enemy type with 0 makes each of them present when the table is
        // enumerated.
        foreach(var type in EnumHelper.PlainEnemies)
            rates[type] = 0;
    }
    
    public float this[MobType mobType] {
        get {
            float value;
            return rates.TryGetValue(mobType, out value) ? value : 0;
        }
        set {
            // Sums the other types' rates and clamps the new value into what remains: if the
            // others total 0.7, setting 0.5 stores 0.3.
            var fullRate = -this[mobType];              //minus itself
            foreach(var rate in rates.Values)
                fullRate += rate;
            rates[mobType] = Mathf.Clamp(value, 0, 1-fullRate);
        }
    }
    
    public MobType RandomMob {
        get {
            // Subtracts each rate from the roll in dictionary order; if the rates total less than
            // the roll, it logs an error and returns Scorpion.
            var rate = UnityEngine.Random.value;
            foreach(var kv in rates) {
                rate -= kv.Value;
                if(rate <= 0)
                    return kv.Key;
            }
            Debug.LogError("Not full mob rates: " + rates.Count);
            return MobType.Scorpion;
        }
    }
    
    Dictionary<MobType, float> rates;
}
