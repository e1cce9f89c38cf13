/*
 * Runs a ranged enemy that stops at a random x position, chosen once in Setup and returned by
 * GetDestination.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class Catapult : RangeEnemy 
{
    private float destination;
	
	protected override float GetDestination()
	{
		return destination;
	}	

	public override void Setup(float y)
	{
		base.Setup(y);

        fireSystem.name = "Fire System for " + name;
        // The stop point is Util.RandomByPercent(0.6f, 0.3f) of the world width, measured from its
        // left edge.
        destination = WorldRoot.Left + WorldRoot.W * Util.RandomByPercent(0.6f, 0.3f);
	}
}
