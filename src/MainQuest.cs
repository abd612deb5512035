/*
 * Holds the state of one main quest and advances its progress as monsters die or items are
 * gathered. Display texts are read from Config.instance.Dic by key. The guide getters add a level
 * note while the selected character's TotalLevel is below RequiredHeroLevel. Both progress methods
 * skip work below that level, change a counter only for the matching quest type and target, then
 * raise UpdateMainQuest.
 */
using System;
using System.Collections.Generic;

public class MainQuest
{
    string m_sTargetGuide;
    string m_sCompleteGuide;

    public delegate void UpdateMainQuestDelegate();
    /// <summary>
    /// Both progress methods raise this with no null check, so a handler must be attached before
    /// either can change a counter.
    /// </summary>
    public event UpdateMainQuestDelegate UpdateMainQuest;
    public MainQuest(int nMainQuestId, int nChapterId, bool bObjectiveCompleted, bool bCompleted, int nMonsterKilledCount, string sName, string sNameKey, string sTargetGuide, string sTargetGuideKey, string sCompleteGuide, string sCompleteGuideKey, int nNpcId, int nType, int nItemId, int nItemCount, int nMonsterId, int nMonsterCount, int nCompleteNpcId, string sCompleteDialogue, string sCompleteDialogueKey, long lnExp, int nGold, int nTargetContinentId, float fTargetXPosition, float fTargetYPosition, float fTargetZPosition, float fRadius, int nNextMainQuestId, int nHoldItemCount, int nRequiredHeroLevel, int nMoveType)
    {
        MainQuestId = nMainQuestId;
        ChapterId = nChapterId;
        ObjectiveCompleted = bObjectiveCompleted;
        Completed = bCompleted;
        MonsterKilledCount = nMonsterKilledCount;
        // Each display string comes from Config.instance.Dic by key, so every key passed in must
        // exist when the quest is built.
        Name = Config.instance.Dic[sNameKey];
        NameKey = sNameKey;
        TargetGuide = Config.instance.Dic[sTargetGuideKey]; 
        TargetGuideKey = sTargetGuideKey;
        CompleteGuide = Config.instance.Dic[sCompleteGuideKey];
        CompleteGuideKey = sCompleteGuideKey;
        NpcId = nNpcId;
        Type = nType;
        ItemId = nItemId;
        ItemCount = nItemCount;
        MonsterId = nMonsterId;
        MonsterCount = nMonsterCount;
        CompleteNpcId = nCompleteNpcId;
        CompleteDialogue = Config.instance.Dic[sCompleteDialogueKey];
        CompleteDialogueKey = sCompleteDialogueKey;
        Exp = lnExp;
        Gold = nGold;
        TargetContinentId = nTargetContinentId;
        TargetXPosition = fTargetXPosition;
        TargetYPosition = fTargetYPosition;
        TargetZPosition = fTargetZPosition;
        Radius = fRadius;
        NextMainQuestId = nNextMainQuestId;
        HoldItemCount = nHoldItemCount;
        RequiredHeroLevel = nRequiredHeroLevel;
        MoveType = nMoveType;
        MainQuestDialogueList = new List<MainQuestDialogue>();
        MainQuestRewardList = new List<MainQuestReward>();
    }
    public int MainQuestId { get; private set; }
    public int ChapterId { get; private set; }
    public bool ObjectiveCompleted { get; set; }
    public bool Completed { get; private set; }
    public int MonsterKilledCount { get; private set; }
    public string Name { get; private set; }
    public string NameKey { get; private set; }
    public string TargetGuide
    {
        get
        {
            string sFormat = "<color={0}>{1}</color>";

            // Both branches use white. Below the required level, the text gains a bracketed note
            // made by formatting the A01_TXT_038 dictionary entry with RequiredHeroLevel; for
            // example, level 8 against a requirement of 10 shows the note for 10.
            if (Config.instance.SelectedPlayCharacter.TotalLevel >= RequiredHeroLevel) return string.Format(sFormat, "#FFFFFF", m_sTargetGuide);
            else return string.Format(sFormat, "#FFFFFF", m_sTargetGuide + " (" + string.Format(Config.instance.Dic["A01_TXT_038"], RequiredHeroLevel) + ")");
        }
        private set
        {
            m_sTargetGuide = value;
        }
    }

    public string TargetGuideKey { get; private set; }

    public string CompleteGuide
    {
        get
        {
            string sFormat = "<color={0}>{1}</color>";
            // Follows the same rule as TargetGuide: at a TotalLevel equal to RequiredHeroLevel the
            // plain text shows.
            if (Config.instance.SelectedPlayCharacter.TotalLevel >= RequiredHeroLevel) return string.Format(sFormat, "#FFFFFF", m_sCompleteGuide);
            else return string.Format(sFormat, "#FFFFFF", m_sCompleteGuide + " (" + string.Format(Config.instance.Dic["A01_TXT_038"], RequiredHeroLevel) + ")");
        }
        private set
        {
            m_sCompleteGuide = value;
        }
    }
    public string CompleteGuideKey { get; private set; }
    public int NpcId { get; private set; }
    public int Type { get; private set; }
    public int ItemId { get; private set; }
    public int ItemCount { get; private set; }
    public int MonsterId { get; private set; }
    public int MonsterCount { get; private set; }
    public int CompleteNpcId { get; private set; }
    public string CompleteDialogue { get; private set; }
    public string CompleteDialogueKey { get; private set; }
    public long Exp { get; private set; }
    public int Gold { get; private set; }
    public int TargetContinentId { get; private set; }
    public float TargetXPosition { get; private set; }
    public float TargetYPosition { get; private set; }
    public float TargetZPosition { get; private set; }
    public float Radius { get; private set; }
    public int NextMainQuestId { get; private set; }
    public int HoldItemCount { get; private set; }
    public int RequiredHeroLevel { get; private set; }
    public int MoveType { get; private set; }

    public List<MainQuestDialogue> MainQuestDialogueList { get; set; }
    public List<MainQuestReward> MainQuestRewardList { get; set; }

    /// <summary>
    /// Counts a kill only when Type is 2 and MonsterId matches, and stops at MonsterCount. With 5
    /// required and 4 killed, a kill makes 5 and raises the event; later kills change nothing and
    /// raise nothing.
    /// </summary>
    public void UpdateQuestMonster(int nMonId)
    {
        // Below the required level, kills are ignored outright and are not counted later.
        if (Config.instance.SelectedPlayCharacter.TotalLevel < RequiredHeroLevel) return;
        
        if (Type == 2 && nMonId == MonsterId)
        {
            if (MonsterCount > MonsterKilledCount)
            {
                MonsterKilledCount++;
                UpdateMainQuest();
            }
        }
    }
    /// <summary>
    /// For Type 3 quests on the matching item, while the goal is unmet, HoldItemCount becomes the
    /// smaller of ItemCount and nTotCnt. For example, with 10 needed and 3 held, a total of 7
    /// stores 7 and a total of 12 stores 10.
    /// </summary>
    public void UpdateQuestItem(int nItemId, int nTotCnt)
    {
        if (Config.instance.SelectedPlayCharacter.TotalLevel < RequiredHeroLevel) return;
        
        if (Type == 3 && ItemId == nItemId)
        {
            // Once HoldItemCount reaches ItemCount, this check fails and later totals are ignored.
            // Before that, a lower total can reduce HoldItemCount and still raise the event.
            if (ItemCount > HoldItemCount)
            {
                if (ItemCount <= nTotCnt)
                {
                    HoldItemCount = ItemCount;
                }
                else
                {
                    HoldItemCount = nTotCnt;
                }
                UpdateMainQuest();
            }   
        }
    }

    /// <summary>
    /// Walks Config.instance.ContinentList in order and returns the first continent whose NpcList
    /// has an NPC with the given id, or null if none has one; it uses the argument, not
    /// CompleteNpcId.
    /// </summary>
    public Continent GetContinentByCompleteNpcId(int nNpcId)
    {
        for (int i = 0; i < Config.instance.ContinentList.Count; i++)
        {
            Npc npc = Config.instance.ContinentList[i].NpcList.Find(a => a.NpcId == nNpcId);
            if (npc != null) return Config.instance.ContinentList[i];
        }
        return null;
    }
}
