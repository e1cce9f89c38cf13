/*
 * Caches every PowerUp enum value once, for iteration as a sequence.
 */
using System.Collections.Generic;

public static class PowerUpData {
	public static readonly IEnumerable<PowerUp> list = (PowerUp[])System.Enum.GetValues(typeof(PowerUp));
}
