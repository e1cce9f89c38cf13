/*
 * Defeat screen that waits three seconds, then counts up the gold and crystal gathered in the
 * level and reports both amounts to analytics as lost-mission rewards.
 */
using UnityEngine;
using System.Collections;

public class UIDefeat : MonoBehaviour
{
    public UICountLabel collectedGold;
    public UICountLabel collectedCrystal;

    IEnumerator Start()
    {
        // WaitForSeconds follows scaled time, so this delay stretches or stops with the time
        // scale.
        yield return new WaitForSeconds(3f);

        collectedGold.Count = (int)BonusGenerator.gathered.gold;
        collectedCrystal.Count = (int)BonusGenerator.gathered.crystal;

        Analytics.Event("MissionReward:Gold", BaseGameManager.level.EventPrefix, "Lost", (int)BonusGenerator.gathered.gold);
        Analytics.Event("MissionReward:Crystal", BaseGameManager.level.EventPrefix, "Lost", (int)BonusGenerator.gathered.crystal);
    }

    public void OnSkipClick()
    {
        // Switches off counting on both labels.
        collectedGold.CountingEnabled = false;
        collectedCrystal.CountingEnabled = false;
    }

    public void OnContinue()
    {
        BaseGameManager.instance.LeaveLevel(false);
    }
}
