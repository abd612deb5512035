using System.Collections.Generic;
using System;

/// <summary>
/// Game model: dungeon king event, with the members its users read.
/// </summary>
public class DungeonKingEvent
{
    public DungeonKingEvent(string startTime, string endTime)
    {
        StartTime = DateTimeOffset.ParseExact(startTime, "yyyy-MM-dd HH:mm:ss zzz", null).DateTime;
        EndTime = DateTimeOffset.ParseExact(endTime, "yyyy-MM-dd HH:mm:ss zzz", null).DateTime;
    }

    public int DungeonKingEventClearCount { get; set; }
    public List<DungeonKingEventEntry> DungeonKingEventEntryList { get; set; } = new List<DungeonKingEventEntry>();
    public DateTime EndTime { get; set; }
    public DateTime StartTime { get; set; }
}
