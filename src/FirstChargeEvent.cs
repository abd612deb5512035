/*
 * Holds the first-charge event's time window and the player's state in it: whether the event was
 * accomplished, whether its reward was received, and a reward list filled after construction.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// Game model: first charge event, with the members its users read.
/// </summary>
public class FirstChargeEvent
{
    public FirstChargeEvent(string startTime, string endTime)
    {
        // The format is exact and the provider is null, so the current culture applies. A string
        // without the trailing offset throws FormatException. .DateTime keeps the clock time as
        // written and drops the offset: "10:00:00 +09:00" gives 10:00:00, not converted to local
        // time or UTC.
        StartTime = DateTimeOffset.ParseExact(startTime, "yyyy-MM-dd HH:mm:ss zzz", null).DateTime;
        EndTime = DateTimeOffset.ParseExact(endTime, "yyyy-MM-dd HH:mm:ss zzz", null).DateTime;
    }

    public DateTime EndTime { get; set; }
    public bool FirstChargeEventAccomplished { get; set; }
    public List<FirstChargeEventReward> FirstChargeEventRewardList { get; set; } = new List<FirstChargeEventReward>();
    public bool FirstChargeEventRewardReceived { get; set; }
    public DateTime StartTime { get; set; }
}
