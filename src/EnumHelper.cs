using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

public static class EnumHelper {
	/// <summary>
	/// The simple moving mobs, Scorpion to Breeder.
	/// </summary>
	public static IEnumerable<MobType> PlainEnemies {
		get { return Enumerable.Range(0, 6).Select(i => (MobType)i); }
	}

	public static MobClass GetClass(this MobType t) {
		switch (t) {
		case MobType.Kamikadze:
			return MobClass.Random;
		case MobType.WormBoss: case MobType.FlyBoss: case MobType.FrogBoss:
			return MobClass.Boss;
		}
		if (t >= MobType.IceRock) return MobClass.Rock;
		return t >= MobType.ScorpionCapral && t < MobType.WormBoss ? MobClass.Capral : MobClass.Plain;
	}

	/// <summary>
	/// Up to three letters of each word of the name, e.g. "ScoCap" for ScorpionCapral.
	/// </summary>
	public static string GetCode(this MobType t) {
		return Regex.Replace(t.ToString(), "([A-Z][a-z]{0,2})[a-z]*", "$1");
	}
}
