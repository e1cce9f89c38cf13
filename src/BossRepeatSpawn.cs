/*
 * Repeats one wave until the boss dies. It pools only that wave's enemies, starts itself from
 * Start, and turns coin drops off from the wavesWithMoney-th wave on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossRepeatSpawn : BaseSpawn
{
    public Wave wave;
    public Enemy boss;
    public float delayBetweenWaves;
	public int wavesWithMoney = 5;

    public override void Prepare()
    {
        base.Prepare();

        var levelInfo = new Dictionary<MobType, EnemyInfo>();
        wave.FillInfo(levelInfo);

        foreach (var info in levelInfo.Values)
        {
            Debug.Log("Max count of [" + info.prefab.name + "] is " + info.maxCount);
            enemyPools[info.prefab.type] = new ObjectPool<Enemy>(BaseGameManager.instance.gameObject, info.prefab.gameObject, info.maxCount);
        }
    }

    protected override void Start()
    {
        base.Start();

        StartSpawn();
    }

    protected override IEnumerator DoSpawn()
    {
        int waveIndex = 0;
        // Boss death is checked only between waves, so a wave that is already running plays out to
        // its end.
        while (!boss.IsDead)
        {
            waveIndex++;

			// With wavesWithMoney at 5, waves 1 to 4 keep the default coin rate, and the rate is
			// set to 0 just before the fifth wave.
			if (waveIndex >= wavesWithMoney)
			{
				BonusGenerator.ChangeDefaultRate(DropType.Coins, 0f);
			}

            yield return new WaitForSeconds(delayBetweenWaves);
            yield return StartCoroutine("SpawnWave", wave);
        }
    }
}
