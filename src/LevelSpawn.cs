using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelSpawn : BaseLevelSpawn<ProgressLevel>
{
    const float maxWaitTimeForEnemiesKilled = 10f; //When all enemies from prev wave are killed. 
    //In game this time can be until the screen is empty, so the time is limited

    protected override IEnumerator DoSpawn()
    {
        for (int i = 0; i < level.waves.Length; i++)
        {
            var wave = level.waves[i];
            yield return StartCoroutine("SpawnWave", wave);
        }
    }

    protected override IEnumerator SpawnWave(Wave wave)
    {
        float waitStartTime = Time.time;
        // Waits for the screen to clear, but at most 10 s.
        while(!Enemy.AreAllDead && (Time.time - waitStartTime < maxWaitTimeForEnemiesKilled))
        {
            yield return new WaitForEndOfFrame();
        }

        // The wave interval is added in full only if the screen cleared sooner than that.
        if (Time.time - waitStartTime < level.waveInterval)
        {
            yield return new WaitForSeconds(level.waveInterval);
        }

        yield return StartCoroutine(base.SpawnWave(wave));
    }
}
