/*
 * Groups account hero achievement entries under one achievement master. Its display name is looked
 * up in the config dictionary by NameKey, and callers fill AccountHeroAchieveEntryList and then
 * look entries up by id.
 */
using System.Collections.Generic;

public class AchieveMaster
{
    public AchieveMaster(int nAchieveMasterId, string sName, string sNameKey)
    {
        AchieveMasterId = nAchieveMasterId;
        // NameKey must be assigned before the next line, which reads it for the lookup.
        NameKey = sNameKey;
        Name = Config.instance.Dic[NameKey];

        AccountHeroAchieveEntryList = new List<AccountHeroAchieveEntry>();
    }

    public int AchieveMasterId { get; private set; }
    public string Name { get; private set; }
    public string NameKey { get; private set; }

    /// <summary>
    /// 업적Master에 해당하는 EntryList(Read Only)
    /// </summary>
    public List<AccountHeroAchieveEntry> AccountHeroAchieveEntryList { get; private set; }

    /// <summary>
    /// 업적 Entry 찾기
    /// </summary>
    public AccountHeroAchieveEntry GetAccountHeroAchieveEntry(int nEntryId)
    {
        // List.Find returns the first entry whose AchieveEntryId matches, or null when none does.
        return AccountHeroAchieveEntryList.Find(a => a.AchieveEntryId == nEntryId);
    }
}
