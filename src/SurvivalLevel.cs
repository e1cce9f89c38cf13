/*
 * Survival mode level with fixed labels; it never reports itself open or new, its mean HPS and
 * mean reward are zero, and its victory bonus is a default-constructed Cash.
 */
using UnityEngine;

public class SurvivalLevel : BaseLevel {
    public override string EventPrefix { get { return "Ice:Survival"; }}
    public override string ShortName { get { return "Survival"; } }
    public override string MapName { get { return "Survival"; } }
    public override string LevelName { get { return "Survival"; } }
    public override bool IsOpen { get { return false; } }
    public override bool IsNew { get { return false; } }
    public override int MeanReward { get { return 0; } }
    public override float MeanHPS { get { return 0; } }
    public override Cash VictoryBonus { get { return new Cash(); } }
}
