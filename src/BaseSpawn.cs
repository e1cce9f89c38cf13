/*
 * Drives enemy spawning as coroutines. StartSpawn runs the subclass's DoSpawn between onStartSpawn
 * and onEndSpawn, and each wave spawns its packs' timed lists from per-type object pools. Once
 * spawning ends, the scene is polled until no Enemy remains, and then onAllEnemyDead fires.
 * Subclasses fill enemyPools in Prepare and override the wave, wait and sequence steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class BaseSpawn : PreparableObject
{
    protected Dictionary<MobType, ObjectPool<Enemy>> enemyPools = new Dictionary<MobType, ObjectPool<Enemy>>();
    private int enemyCount = 0;

    public OnEnemyAction onEnemySpawn;
    public OnEnemyAction onEnemyDead;
    public OnWaveStartAction onStartWave;
    public OnWaveStartAction onEndWave;
    public OnSpawnAction onStartSpawn;
    public OnSpawnAction onEndSpawn;
    public OnSpawnAction onAllEnemyDead;

    public Transform spawnPoint;

	public virtual void StartSpawn()
	{
        // Any earlier run is stopped first, so a restart never leaves two spawn sequences running.
        StopAllCoroutines();

        StartCoroutine("SpawnProcess");
	}

    public void StopSpawn()
    {
        StopAllCoroutines();
    }

    float startTime;
	IEnumerator SpawnProcess()
	{
        startTime = Time.realtimeSinceStartup;
        Debug.Log("Start spawning at: " + startTime);
		if (onStartSpawn != null)
		{
			onStartSpawn.Invoke();
		}

        yield return StartCoroutine("DoSpawn");

        Debug.Log("Stop spawning at: " + Time.time + ", time spent: " + (Time.realtimeSinceStartup - startTime));

		EndSpawn();
	}

    protected abstract IEnumerator DoSpawn();

    protected virtual IEnumerator SpawnWave(Wave wave)
	{
		if (onStartWave != null)
		{
			onStartWave.Invoke(wave);
		}

        foreach (var pack in wave.packs)
        {
            // Started by name, so a subclass override of SpawnWait, such as the one in
            // MovementSpawn, is the one that runs for pack delays.
            yield return StartCoroutine("SpawnList", pack.Spawn());

            if (pack.delay > 0.01f)
            {
                yield return StartCoroutine("SpawnWait", pack.delay);
            }
        }

        // Runs once the last pack is out, so it fires once per wave.
        if (onEndWave != null)
        {
            onEndWave.Invoke(wave);
        }
	}

    protected virtual IEnumerator SpawnList(List<SpawnInfo> spawns)
    {
        float delay = 0;
        
        foreach (var spawn in spawns)
        {
            // Spawn delays are offsets from the start of the list, so only the difference is
            // waited. For example, delays 0, 1, 1 and 2.5 give waits of 0, 1, 0 and 1.5 s. Gaps of
            // 0.01 s or less, including negative ones, spawn at once.
            float waitTime = spawn.delay - delay;
            delay = spawn.delay;
            if (waitTime > 0.01f)
            {
                yield return StartCoroutine("SpawnWait", waitTime);
            }

            SpawnEnemy(spawn.prefab, spawn.line);
        }
    }

    /// <summary>
    /// Falls by 0.01 after each spawn, so every spawned enemy gets a z shift 0.01 lower than the
    /// one before it.
    /// </summary>
    private float z = 0;
    protected virtual Enemy SpawnEnemy(Enemy enemyPrefab, float y)
    {
        // A type that was not pooled in Prepare logs an error and returns null, so the caller gets
        // no enemy.
        if (!enemyPools.ContainsKey(enemyPrefab.type))
        {
            Debug.LogError("Not prepared enemy objecy: " + enemyPrefab.name);
            return null;
        }

        var enemy = enemyPools[enemyPrefab.type].Spawn();
        enemy.transform.localPosition += new Vector3(0, 0, z);
        enemy.SetStatsModifier(BaseGameManager.Complexity);
        enemy.name = string.Format("[{1}] {0}, {2} hp", enemy.type, enemyCount++, enemy.MaxHp);

        enemy.Setup(y);
        // Assigned, not added, so at this point this is the enemy's only onDeath handler.
        enemy.onDeath = OnEnemyDeath;

        if (onEnemySpawn != null)
            onEnemySpawn(enemy);
        z -= 0.01f;

        return enemy;
    }

    protected void OnEnemyDeath(Enemy enemy)
    {
        if (onEnemyDead != null)
        {
            onEnemyDead.Invoke(enemy);
        }
    }

    protected virtual IEnumerator Wait(float delay)
    {
        yield return new WaitForSeconds(delay);
    }

    protected virtual IEnumerator SpawnWait(float delay)
    {
        yield return new WaitForSeconds(delay);
    }

    void EndSpawn()
    {
	    if (onEndSpawn != null)
	    {
	        onEndSpawn.Invoke();
	    }

        // Polls every 0.2 s, starting now. CheckAllDead cancels the poll once Enemy.all is empty,
        // so onAllEnemyDead fires a single time.
        InvokeRepeating("CheckAllDead", 0, 0.2f);
    }

    void CheckAllDead()
	{
        if (Enemy.all.Count == 0)
        {
            CancelInvoke("CheckAllDead");

		    if (onAllEnemyDead != null)
		    {
                onAllEnemyDead();
		    }
        }
	}
}
