/*
 * Spawner for movement levels. Prepare picks a random set of the level's waves, putting the
 * tutorial wave first on a first run. DoSpawn plays the waves with waveInterval before each, and
 * SpawnWait extends waits by any time the movement was paused. Duration and IceRockCount summarize
 * the selection for the manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class MovementSpawn : BaseLevelSpawn<MovementLevel>
{
    public Wave tutorialWave;

    private List<Wave> selectedWaves = new List<Wave>();

    public override void Prepare()
    {
        base.Prepare();

        while (selectedWaves.Count < level.selectedWaveCount)
        {
            var wave = level.waves.GetRandom();
            // A wave already chosen is skipped whenever RandomRoll(0.95f) is true, so only a false
            // roll lets it repeat. level.waves needs at least one entry for this loop to end.
            if (selectedWaves.Contains(wave) && Util.RandomRoll(0.95f)) continue;
            selectedWaves.Add(wave);
        }

        if (MovementGameManager.isTutorial)
            selectedWaves.Insert(0, tutorialWave);
    }

    protected override IEnumerator SpawnWait(float delay)
    {
        var waitEndTime = Time.time + delay;

        yield return StartCoroutine("Wait", delay);

        bool wasPausedDuringDelay = false;
        // Delay left when the pause began. Example: a delay of 5 at t 10 ends at 15, and a pause
        // at 12 leaves 3 s, which is waited again once movement resumes.
        var notUsedDelayTime = waitEndTime - MovementGameManager.PauseTime;

        while (UISceneManager.IsMovement && MovementGameManager.IsPaused) 
        {
            wasPausedDuringDelay = true;
            yield return new WaitForEndOfFrame(); 
        }

        if (wasPausedDuringDelay)
            yield return new WaitForSeconds(notUsedDelayTime);

    }

    protected override IEnumerator DoSpawn()
    {
        if (MovementGameManager.isTutorial)
            yield return new WaitForSeconds(12f - level.waveInterval);

        foreach (var wave in selectedWaves)
        {
            yield return StartCoroutine("Wait", level.waveInterval);
            yield return StartCoroutine("SpawnWave", wave);
        }
    }

    float? duration;
    public float Duration
    {
        get
        {
            // Computed once on first read and cached, so it reflects selectedWaves as they were at
            // that moment.
            if (duration == null)
            {
                duration = 0;
                foreach (var wave in selectedWaves)
                    duration += wave.Duration + level.waveInterval;
            }
            return duration.Value;
        }
    }

    public int IceRockCount
    {
        get
        {
            int sum = 0;
            // Recomputed on every read by summing pack.Count over the ice rock packs of the
            // selected waves.
            foreach (var wave in selectedWaves)
                foreach (var pack in wave.packs)
                    if (pack.prefab.type == MobType.IceRock)
                        sum += pack.Count;

            return sum;
        }
    }
}
