/*
 * Describes a guild buff, its per-level entries and the guild's current Level. Its two properties
 * search the level list against Level, so both change when Level is set.
 */
using System.Collections.Generic;

public class GuildBuff
{
    public GuildBuff(int nBuffId, string sName, string sNameKey, int nConsumeGuildPoint, bool bIsGuildLevel)
    {
        BuffId = nBuffId;
        Name = sName;
        NameKey = sNameKey;
        // The passed-in name is discarded and replaced by the text looked up with NameKey.
        Name = Config.instance.Dic[NameKey];
        ConsumeGuildPoint = nConsumeGuildPoint;
        IsGuildLevel = bIsGuildLevel;

        GuildBuffLevelList = new List<GuildBuffLevel>();
    }

    public int BuffId { get; private set; }
    public string Name { get; private set; }
    public string NameKey { get; private set; }
    public int ConsumeGuildPoint { get; private set; }
    public bool IsGuildLevel { get; private set; }
    public List<GuildBuffLevel> GuildBuffLevelList { get; private set; }
    public int Level { get; set; }

    /// <summary>
    /// Returns the entry whose Level equals the current Level, or null when no entry matches.
    /// </summary>
    public GuildBuffLevel GuildBuffLevel
    {
        get
        {
            return GuildBuffLevelList.Find(gb => gb.Level == Level);
        }
    }

    /// <summary>
    /// True when no entry exists for Level + 1. With entries 1 through 5, Level 5 gives true and
    /// Level 3 gives false.
    /// </summary>
    public bool IsMaxLevel
    {
        get
        {
            return GuildBuffLevelList.Find(gb => gb.Level == Level + 1) == null;
        }
    }
}
