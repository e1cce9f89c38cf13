/*
 * Spawner base for levels of type T. Prepare builds one enemy pool per mob type from the level's
 * enemy info. During each wave a second coroutine keeps dropping the level's random enemy in
 * beside the scheduled packs until shortly before the wave ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class BaseLevelSpawn<T> : BaseSpawn where T : BaseLevel
{
    public T level;
    public AudioClip kamikadzeSpawnSound;

    public override void Prepare()
    {
        base.Prepare();

        // The dictionary is keyed by mob type, so FillInfo leaves one entry per type. Each type
        // gets a single pool sized to its maxCount, and this replaces any pool already held for
        // that type.
        var levelInfo = new Dictionary<MobType, EnemyInfo>();
        level.FillInfo(levelInfo);

        foreach (var info in levelInfo.Values)
        {
            Debug.Log(string.Format("Max count of [{0}] is {1}, life: {2}, con: {3}.", info.prefab.name, info.maxCount, info.prefab.MaxHp * BaseGameManager.Complexity, info.prefab.Con * BaseGameManager.Complexity));
            enemyPools[info.prefab.type] = new ObjectPool<Enemy>(BaseGameManager.instance.gameObject, info.prefab.gameObject, info.maxCount);
        }
    }

    protected override IEnumerator SpawnWave(Wave wave)
    {
        // Started by name and not awaited, so it runs alongside the packs, and StopAllCoroutines
        // ends it as well.
        if (level.randomEnemyPrefab != null) StartCoroutine("SpawnKamikadze", wave);

        yield return StartCoroutine(base.SpawnWave(wave));
    }

    public IEnumerator SpawnKamikadze(Wave wave)
    {
        float warningTime = 1.5f;

        // The 1.5 s warning is taken out of the interval. With randomEnemyInterval 10, spawns come
        // about 8.5 s apart; with a 60 s wave, spawning stops 51.5 s after the first delay ends.
        float interval = level.randomEnemyInterval - warningTime;
        yield return StartCoroutine("Wait", Util.RandomByPercent(interval / 2));
        float endTime = Time.time + wave.Duration - interval;

        while (Time.time < endTime)
        {
            var position = Formation.GetRandomLine(level.randomEnemyPrefab);
            if (!LevelGameManager.IsScanned(level.randomEnemyPrefab.type)) position = 0;

            if (level.randomEnemyPrefab.type == MobType.Kamikadze)
            {
                HUDRoot.PutPointer(position);
                yield return StartCoroutine("Wait", warningTime);
            }

            var enemy = SpawnEnemy(level.randomEnemyPrefab, position);
            // This drops the OnEnemyDeath handler that SpawnEnemy set, so these enemies don't
            // raise onEnemyDead. For a kamikadze, the only handler left is the one that stops its
            // spawn sound.
            enemy.onDeath = null;
            if (level.randomEnemyPrefab.type == MobType.Kamikadze)
            {
                var soundId = AudioManager.Play(kamikadzeSpawnSound, SoundGroup.None, 1);
                enemy.onDeath += delegate (Enemy a)
                {
                    AudioManager.StopById(soundId);
                };
            }

            yield return StartCoroutine("Wait", Util.RandomByPercent(interval, 0.1f));
        }
    }
}
