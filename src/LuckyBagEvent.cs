/*
 * Mutable container for a lucky bag event. All values are assigned through setters after
 * construction, and the constructor only creates the empty reward entry list.
 */
using System;
using System.Collections.Generic;

public class LuckyBagEvent
{
    public LuckyBagEvent()
    {
        LuckyBagEventRewardEntryList = new List<LuckyBagEventRewardEntry>();
    }
    public DateTime StartTime { get; set; }
    public DateTime EndTime { get; set; }
    public int BuffDuration { get; set; }
    public int LuckyBagItemId { get; set; }
    public int EventId { get; set; }
    public string ImageFileName { get; set; }
    public DateTime RewardEndTime { get; set; }
    public List<LuckyBagEventRewardEntry> LuckyBagEventRewardEntryList { get; set; }
}
