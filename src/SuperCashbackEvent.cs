/*
 * Holds a cashback event's display texts, its ranking tiers and its dated entries. The name and
 * description shown are looked up in Config.instance.Dic by key when the event is built. Reset
 * clears the per-entry progress of every entry and leaves the ranking list and texts as they are.
 */
using System.Collections.Generic;

public class SuperCashbackEvent
{
    public SuperCashbackEvent(string sName, string sNameKey, string sDescription, string sDescriptionKey)
    {
        Name = sName;
        NameKey = sNameKey;
        // This reads the NameKey property, so NameKey must be assigned on the line above first;
        // Name ends up as the Dic entry rather than sName.
        Name = Config.instance.Dic[NameKey];
        Description = sDescription;
        DescriptionKey = sDescriptionKey;
        Description = Config.instance.Dic[DescriptionKey];
        SuperCashbackEventRankingList = new List<SuperCashbackEventRanking>();
        SuperCashbackEventEntryList = new List<SuperCashbackEventEntry>();
    }
	public string Name { get; private set; }
	public string NameKey { get; private set; }
	public string Description { get; private set; }
	public string DescriptionKey { get; private set; }
    public List<SuperCashbackEventRanking> SuperCashbackEventRankingList { get; private set; }
    public List<SuperCashbackEventEntry> SuperCashbackEventEntryList { get; private set; }

    /// <summary>
    /// An empty entry list makes this a no-op.
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < SuperCashbackEventEntryList.Count; ++i)
        {
            SuperCashbackEventEntryList[i].Reset();
        }
    }
}
