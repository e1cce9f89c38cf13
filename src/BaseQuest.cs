/*
 * Keeps a quest's state in player prefs through two PrefsParameters stores keyed by the quest id.
 * The first store holds the status and text id, and the second holds whatever slots a subclass
 * lists in GetParameterSpecs. New quests take a fresh id and start as Created, while Load rebuilds
 * a stored quest from its id and type. Changes stay in memory until Save writes both stores, and
 * ClaimReward pays out and drops the quest from QuestManager.quests.
 */
using System;
using System.Collections.Generic;

public abstract class BaseQuest
{
    protected const PrefsParameterType BOOL = PrefsParameterType.Bool;
    protected const PrefsParameterType INT = PrefsParameterType.Integer;
    protected const PrefsParameterType FLOAT = PrefsParameterType.Float;

    private readonly uint id;
    private readonly PrefsParameters generalData;
    protected readonly PrefsParameters parameters;

    /// <summary>
    /// Only this constructor sets Status; the id-taking one keeps whatever status is already stored
    /// under that id.
    /// </summary>
    public BaseQuest() : this(QuestManager.NewQuestId)
    {
        Status = QuestStatus.Created;
    }

    protected BaseQuest(uint id)
    {
        this.id = id;

        // Slot 0 holds the status and slot 1 the text id, under keys prefixed quest_{id}_, so id 7
        // gives quest_7_.
        generalData = new PrefsParameters(string.Format("quest_{0}_", id),
            PrefsParameters.ListTypes(PrefsParameterType.Integer, PrefsParameterType.Integer));

        // GetParameterSpecs is virtual and runs during base construction, before any subclass
        // constructor body.
        parameters = new PrefsParameters(string.Format("quest_{0}_params_", id), GetParameterSpecs());
    }

    public uint Id
    {
        get { return id; }
    }

    public virtual QuestStatus Status
    {
        get { return (QuestStatus)(int)generalData[0]; }
        // The enum is stored as its int value.
        set { generalData[0] = (int)value; }
    }

    protected int TextId
    {
        get { return (int)generalData[1]; }
        set { generalData[1] = value; }
    }

    public bool IsCompleted
    {
        get { return Status == QuestStatus.Completed; }
    }

    public bool IsActive
    {
        get { return Status == QuestStatus.Active; }
    }

    public virtual bool IsVisibleToUser
    {
        get { return IsActive || IsCompleted; }
    }

    public void Save()
    {
        generalData.Save();
        parameters.Save();
    }

    /// <summary>
    /// The type comes from the caller, not from stored data; an unmatched type logs an error and
    /// returns null.
    /// </summary>
    public static BaseQuest Load(uint id, QuestType questType)
    {
        switch (questType)
        {
            case QuestType.MainQuest:
                return new MainQuest(id);

            case QuestType.StarCollect:
                return new StarCollectQuest(id);

            case QuestType.DailyMission:
                return new DailyMissionQuest(id);

            case QuestType.DailyKillMob:
                return new DailyKillMobQuest(id);

            default:
                UnityEngine.Debug.LogError("Failed to loaded quest by id: " + id + " of type: " + questType);
                return null;
        }
    }

    protected virtual List<PrefsParameterType> GetParameterSpecs()
    {
        return new List<PrefsParameterType>();
    }

    public virtual float AdjustComplexity(BaseLevel level)
    {
        return level.complexity;
    }

    /// <summary>
    /// No status check or Save happens here, so the caller decides when a reward applies.
    /// </summary>
    public void ClaimReward()
    {
        AccountState.Cash += Reward;
        Analytics.Event("QuestCompleted", EventPrefix, (float)AccountState.LevelProgress);
        Analytics.Receive("Quests", EventPrefix, Reward);
        QuestManager.quests.Remove(this);
    }

    public abstract NPC NPC { get; }

    public abstract QuestType Type { get; }

    public string Title
    {
        get { return QuestData.FindTexts(Type, TextId).title; }
    }

    public string Description
    {
        get { return QuestData.FindTexts(Type, TextId).description; }
    }

    public abstract Cash Reward { get; }

    public abstract void Update(List<BaseQuest> newQuests, QuestEvent questEvent);

    public abstract string Objective { get; }

    public abstract string EventPrefix { get; }

    /// <summary>
    /// Appends to the given list and returns it, so an override can return
    /// AddParameters(base.GetParameterSpecs(), INT, FLOAT), and parameter indices follow that
    /// order.
    /// </summary>
    protected List<PrefsParameterType> AddParameters(List<PrefsParameterType> baseParameters, params PrefsParameterType[] newParameters)
    {
        baseParameters.AddRange(PrefsParameters.ListTypes(newParameters));
        return baseParameters;
    }

}
