/*
 * Daily quests keep a stage index, a creation time and a notify flag in the shared parameter
 * slots, and cycle through the delays listed in Stages. SetNextStage picks the next stage from the
 * previous stage and its creation time, then schedules StartAt. StartQuest puts a quest in the
 * queue. EnableDailyQuestsByTime then activates queued quests one per recursive call, earliest
 * StartAt first, until three quests are active or time-blocked.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseDailyQuest : BaseTimedQuest {
    /// <summary>
    /// A fresh quest starts at stage 0, stamped with the current time; the id constructor sets
    /// neither value.
    /// </summary>
    public BaseDailyQuest() : base(0) {
        CreateTime = Util.Now;
        Stage = 0;
    }
    
    public BaseDailyQuest(uint id) : base(id) {
    }
    
    public int Stage {
        get { return (int)parameters[1]; }
        set { parameters[1] = value; }
    }
    
    public int CreateTime {
        get { return (int)parameters[2]; }
        set { parameters[2] = value; }
    }
    
    public bool NeedNotify {
        get { return (bool)parameters[3]; }
        set { parameters[3] = value; }
    }
    
    /// <summary>
    /// The three specs added here back slots 1, 2 and 3, which Stage, CreateTime and NeedNotify
    /// read, so their order must match those indices.
    /// </summary>
    protected override List<PrefsParameterType> GetParameterSpecs() {
        return AddParameters(base.GetParameterSpecs(), new[] {
            PrefsParameterType.Integer,
            PrefsParameterType.Integer,
            PrefsParameterType.Bool,
        });
    }
    
    protected abstract int[] Stages { get; }
    
    public override NPC NPC { get { return NPC.Professor; } }
    
    /// <summary>
    /// Wraps to stage 0 after the last stage, or when more time than the last Stages entry has
    /// passed since previousCreateTime; otherwise it advances one stage. For example, with Stages
    /// {60, 120, 300}, previous stage 1 and 200 elapsed, the quest moves to stage 2 and StartAt
    /// becomes now + 300. Stages must not be empty.
    /// </summary>
    protected void SetNextStage(int previousStage, int previousCreateTime) {
        if(previousStage == Stages.Length - 1)
            Stage = 0;
        else if(Util.Now - previousCreateTime > Stages[Stages.Length - 1])
            Stage = 0;
        else
            Stage = previousStage + 1;
        StartAt = Util.Now + Stages[Stage];
    }
    
    /// <summary>
    /// NotActiveByQueue is the status EnableDailyQuestsByTime looks for when choosing the next
    /// quest to activate.
    /// </summary>
    protected virtual void StartQuest() {
        Status = QuestStatus.NotActiveByQueue;
    }

    public override string EventPrefix { get { return "Daily:"; } } 
    
    public static void EnableDailyQuestsByTime() {
        BaseDailyQuest nextDailyQuest = null;
        var activatedDailyQuestCount = 0;
        foreach(var dq in QuestManager.GetQuestsByType<BaseDailyQuest>()) {
            switch(dq.Status) {
                case QuestStatus.Active: case QuestStatus.NotActiveByTime:
                    activatedDailyQuestCount++;
                    break;
                case QuestStatus.NotActiveByQueue:
                    // Keeps the queued quest with the smallest StartAt; StartAt is not compared
                    // with the current time here.
                    if(nextDailyQuest == null || nextDailyQuest.StartAt > dq.StartAt)
                        nextDailyQuest = dq;
                    break;
            }
        }

        // Each call activates at most one quest and then recounts; recursion stops once three are
        // active or time-blocked, or when none is queued.
        if(activatedDailyQuestCount > 2 || nextDailyQuest == null)
            return;
        
        nextDailyQuest.Status = QuestStatus.Active;
        nextDailyQuest.NeedNotify = true;
        Debug.Log("Daily quest " + nextDailyQuest.Title + " is now available.");
        EnableDailyQuestsByTime();
    }
}
