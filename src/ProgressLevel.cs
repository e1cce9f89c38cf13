/*
 * Numbered campaign level that opens once account progress reaches its index and counts as new
 * exactly at that index.
 */
using UnityEngine;

public class ProgressLevel : BaseLevel {
    public int progressLevel;
    public string caption;
    public override string EventPrefix { get { return string.Format("Ice:Levels:{0:00}", progressLevel); }}
    public string ShortPrefix { get { return string.Format("Ice:{0:00}", progressLevel); } }
    /// <summary>
    /// Displayed one-based, so progressLevel 0 becomes 01.
    /// </summary>
    public override string ShortName { get { return (progressLevel+1).ToString("00"); } }
    public override string MapName { get { return string.Format("[12BDE5]Level {0}:[-] {1}", ShortName, caption); } }
    public override string LevelName { get { return string.Format("{0}. {1}", ShortName, caption); } }
    public override bool IsOpen { get { return AccountState.LevelProgress >= progressLevel; } }
    public override bool IsNew { get { return AccountState.LevelProgress == progressLevel; } }
    /// <summary>
    /// Integer division steps the bonus every ten levels: levels 0–9 give 50 and levels 10–19 give
    /// 100.
    /// </summary>
    public override Cash VictoryBonus { get { return new Cash((progressLevel / 10 + 1) * 50, 0); } }
    public override int MeanReward { get { return 60 + 10 * progressLevel; } }
    public override float MeanHPS {
        get {
            const float scale = 0.996f;
            var increase = 1.185f;
            var hps = 27f;
            // Compounds growth whose rate shrinks by a factor of 0.996 per level: level 0 gives
            // 27, level 1 about 32.0, and level 2 about 37.76.
            for(var l = 0; l < progressLevel; l++) {
                hps *= increase;
                increase *= scale;
            }
            return hps;
        }
    }
}
