/*
 * Scouting level unlocked by total stars, whose duration and reward cover only selectedWaveCount
 * of its waves.
 */
using UnityEngine;

public class MovementLevel : BaseLevel {
    public int stage;
    public int starsRequired;
    public int selectedWaveCount;
    public float speed;
    /// <summary>
    /// The stage is formatted to two digits, so stage 3 gives Ice:Movement:03.
    /// </summary>
    public override string EventPrefix { get { return string.Format("Ice:Movement:{0:00}", stage); }}
    public string ShortPrefix { get { return string.Format("Ice:{0:00}", stage); } }
    public override string ShortName { get { return Util.ToRoman(stage); } }
    public override string MapName { get { return string.Format("Scouting [12BDE5]{0}[-]", ShortName); } }
    public override string LevelName { get { return "Scouting " + ShortName; } }
    /// <summary>
    /// Opens either at level progress exactly 30 or once enough stars are collected; IsNew reports
    /// the same value.
    /// </summary>
    public override bool IsOpen { get { return AccountState.LevelProgress == 30 || AccountState.TotalStars >= starsRequired; } }
    public override bool IsNew { get { return IsOpen;} }
    public override Cash VictoryBonus { get { return new Cash(stage * 50, 0); } }
    /// <summary>
    /// Averages each non-null wave's duration plus interval over the whole array and multiplies by
    /// selectedWaveCount: four waves totalling 200 with two selected give 100. Unlike the base
    /// class, it counts an interval after every wave.
    /// </summary>
    public override float Duration {
        get {
            var t = 0f;
            foreach (var wave in waves) {
                if (wave == null)
                    continue;
                t += wave.Duration + waveInterval;
            }
            return selectedWaveCount * t / waves.Length;
        }
    }
    
    /// <summary>
    /// Scaled by the same selectedWaveCount / waves.Length fraction as Duration.
    /// </summary>
    public override float FillReward() {
        return base.FillReward() * selectedWaveCount / waves.Length;
    }
    
    public override int MeanReward { get { return 75 + 25 * stage; } }
    public override float MeanHPS { get { return HPS; } }
}
