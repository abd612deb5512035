/// <summary>
/// Defines an advance quest, with its money reward, story dungeon target and required count. Clear
/// progress and status start at zero.
/// </summary>
public class HeroAdvanceQuest
{
    public HeroAdvanceQuest(int nAdvanceQuestId, string strNameKey, string strTargetGuideKey, int nMoneyType, int nMoneyCount, int nStoryDungeonId, int nDungeonDifficulty, int nTargetCount)
    {
        AdvanceQuestId = nAdvanceQuestId;
        // Name and guide keys are stored as keys, not resolved to text here.
        NameKey = strNameKey;
        TargetGuideKey = strTargetGuideKey;
        MoneyType = nMoneyType;
        MoneyCount = nMoneyCount;
        StoryDungeonId = nStoryDungeonId;
        DungeonDifficulty = nDungeonDifficulty;
        TargetCount = nTargetCount;
        // ClearCount and Status are the only members callers can change.
        ClearCount = 0;
        Status = 0;
    }

    public int AdvanceQuestId { get; private set; }
    public string NameKey { get; private set; }
    public string TargetGuideKey { get; private set; }
    public int MoneyType { get; private set; }
    public int MoneyCount { get; private set; }
    public int StoryDungeonId { get; private set; }
    public int DungeonDifficulty { get; private set; }
    public int TargetCount { get; private set; }
    public int ClearCount { get; set; }
    public int Status { get; set; }
}
