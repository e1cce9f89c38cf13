/*
 * Endless survival spawner. It pools every mob type the account has available, then generates
 * waves forever, each with a larger size budget than the last. Each wave starts only once all
 * enemies from the previous wave are dead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GeneratedLevelSpawn : BaseLevelSpawn<SurvivalLevel>
{
    const float packHealthToDelay = 0.03f;
    const float maxWaveTime = 30f;

    private MobRates mobRates = new MobRates();

    public override void Prepare()
    {
        var enemyTypes = AccountState.GetAvailableMobs();
        foreach (var enemyType in enemyTypes)
        {
            // Rates are equal: four available types get 0.25 each.
            mobRates[enemyType] = 1f / enemyTypes.Count;
        }

        base.Prepare();

        // This runs after base.Prepare, so these five-slot pools replace any pool base.Prepare
        // made for the same type.
        foreach (var enemyType in enemyTypes)
            enemyPools[enemyType] = new ObjectPool<Enemy>(BaseGameManager.instance.gameObject, Enemy.MobTypeToPrefab(enemyType).gameObject, 5);
    }

    protected override IEnumerator DoSpawn()
    {
        int waveIndex = 0;
        while (true)
        {
            var wave = ScriptableObject.CreateInstance<Wave>();
            // The size budget grows with the square of the wave index: index 2 gives 4, and index
            // 4 gives 10.
            var sizeWidthSum = Mathf.RoundToInt(.5f * waveIndex * waveIndex) + 2;
            float t = 0;
            // Packs are generated until their summed delays reach 30 s. The outer loop has no
            // exit, so spawning lasts until it is stopped.
            while (t < maxWaveTime)
            {
                var pack = wave.GeneratePack(mobRates, packHealthToDelay, sizeWidthSum);
                t += pack.delay;
            }

            waveIndex++;

            yield return StartCoroutine("SpawnWave", wave);
        }
    }

    protected override IEnumerator SpawnWave(Wave wave)
    {
        while(!Enemy.AreAllDead)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return StartCoroutine(base.SpawnWave(wave));
    }
}
