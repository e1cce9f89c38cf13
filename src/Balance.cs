/*
 * Looks up tuning values stored as per-level float arrays in a Balance asset loaded from
 * Resources. Formulas are indexed by id in a static map, which is built on the first lookup or by
 * InitWith. Get(id, level) reads values[level]. A cost is made of two formulas with the gold and
 * crystals suffixes, and current values use the level that Skills reports for the id.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BalanceFormula
{
    public string id;
	public float[] values;
}

public class Balance : ScriptableObject
{
	public BalanceFormula[] formulas;
   public static Balance instance = Resources.Load<Balance>("Balance");

   public const string GoldSuffix = "gold";
   public const string CrystalsSuffix = "crystals";

   public static Balance Instance
   {
      get
      {
         if (instance == null)
         {
            instance = Resources.Load<Balance>("Balance");
         }
         return instance;
      }
   }

   public static void InitWith(BalanceFormula[] formulas)
   {
		Instance.formulas = formulas;
		BuildMap ();
   }

   /// <summary>
   /// Level 0 reads the first value. A negative level, or one past the last index, logs an error
   /// and returns 0.
   /// </summary>
   public static float Get(string id, int level)
   {
      if(level < 0)
      {
         Debug.LogError(string.Format("Level should be greater that 0 instead of {0}. Formula: {1}", level, id));
         return 0;
      }
      
      // For example, values of length 4 give a maximum level of 3, so level 4 is rejected.
      if (level > GetMaxLevel(id))
        { 
			Debug.LogError (string.Format ("Formula {0} doesn't have {1} level. Maximum level is {2}", id,level,GetMaxLevel(id)));
            return 0;
        }
       return Get(id).values[level];
    }

    public static BalanceFormula Get(string id)
    {
		if (map == null) {
			BuildMap ();
		}
		
		if(!map.ContainsKey (id)) {
            Debug.LogError(string.Format("Missing formula for id '{0}'.",id));
            return null;
        }
		
		if(map[id].values == null) {
			 Debug.LogError(string.Format("Missing values for id '{0}'.",id));
            return null;
		}
		
		return map[id];
    }

   /// <summary>
   /// Unlike Get, this never logs; it returns an empty array for a missing id or missing values.
   /// </summary>
   public static float[] GetValuesSafe(string id)
   {
      if (map == null)
      {
         BuildMap();
      }
      
      if (!map.ContainsKey(id))
      {
         return new float[0];
      }

      if (map[id].values == null)
      {
         return new float[0];
      }

      return map[id].values;
   }

   public static Cash GetCost(string id, int level)
   {
      // For id "tower" at level 2, this reads "tower.gold" and "tower.crystals" at index 2.
      return new Cash(Get(id + "." + GoldSuffix, level), Get(id + "." + CrystalsSuffix, level));
   }

   public static Cash GetUnlockCost(string id)
   {
      return GetCost(id, 0);
   }

   public static float GetCurrent(string id)
   {
      return Get(id, Skills.Level(id));
   }

   public static int GetCurrentInt(string id)
   {
      return (int) GetCurrent(id);
   }

	public static int GetMaxLevel(string id)
	{
		return Get (id).values.Length - 1;
	}

   /// <summary>
   /// Rebuilds the whole map from the current formulas, so InitWith replaces every earlier entry.
   /// </summary>
   private static void BuildMap()
   {
      map = new Dictionary<string, BalanceFormula>();
      foreach (var formula in Balance.Instance.formulas)
      {
         if (map.ContainsKey(formula.id))
         {
            Debug.LogError(string.Format("Duplicate formula key '{0}' in Balance data.", formula.id));
         }
         // Add throws on the duplicate that was just logged, so a repeated id ends the build.
         map.Add(formula.id, formula);
      }
   }

   static private Dictionary<string,BalanceFormula> map;
}
