/*
 * Picks a uniformly random element from any collection by counting down a random index while
 * walking it, and logs an error and returns the default when empty.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ListExtension
{
	public static T GetRandom<T>(this ICollection<T> collection)
	{
		int randomIndex = Random.Range(0, collection.Count);

		foreach (T c in collection)
		{
			if (randomIndex == 0)
			{
				return c;
			}
			randomIndex--;
		}

		Debug.LogError("Getting random from empty list.");

		return default(T);
	}
}
