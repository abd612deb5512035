
/// <summary>
/// Holds one achievement entry: ids, title and description text, a count, OwnDia, AchievePoint, a
/// type and a value. Completed is the only property callers can change.
/// </summary>
public class AccountHeroAchieveEntry
{
    public AccountHeroAchieveEntry(int nAchieveEntryId, int nAnchieveMasterId, string sTitle, string sTitleKey, string sDescription, string sDescriptionKey, int nCount, int nOwnDia, int nAchievePoint, bool bCompleted, int nType, int nValue)
    {
        AchieveEntryId = nAchieveEntryId;
        AchieveMasterId = nAnchieveMasterId;
        TitleKey = sTitleKey;
        
        // Title and Description are resolved from their keys through Config.instance.Dic once,
        // here, so they keep the text found at construction even if the dictionary changes later.
        Title = Config.instance.Dic[sTitleKey];
        DescriptionKey = sDescriptionKey;
        
        Description = Config.instance.Dic[sDescriptionKey];
        Count = nCount;
        OwnDia = nOwnDia;
        AchievePoint = nAchievePoint;
        Completed = bCompleted;
        Type = nType;
        Value = nValue;
    }

    public int AchieveEntryId
    {
        get;
        private set;
    }

    public int AchieveMasterId
    {
        get;
        private set;
    }

    public string Title
    {
        get;
        private set;
    }

    public string TitleKey
    {
        get;
        private set;
    }

    public string Description
    {
        get;
        private set;
    }

    public string DescriptionKey
    {
        get;
        private set;
    }

    public int Count
    {
        get;
        private set;
    }

    public int OwnDia
    {
        get;
        private set;
    }

    public int AchievePoint
    {
        get;
        private set;
    }

    /// <summary>
    /// This setter lets an entry be marked done without rebuilding it.
    /// </summary>
    public bool Completed
    {
        get;
        set;
    }

    public int Type
    {
        get;
        private set;
    }

    public int Value
    {
        get;
        private set;
    }
}
