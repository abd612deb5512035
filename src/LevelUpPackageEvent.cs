/*
 * Describes one level-up package event: its time window, a reward day value, a countdown float and
 * a list of entries that callers fill after construction.
 */
using System;
using System.Collections.Generic;

public class LevelUpPackageEvent
{
    public LevelUpPackageEvent(string sStartTime, string sEndTime, int nRewardDay)
    {
        // Taking .DateTime keeps the written clock time and drops the offset, so no zone
        // conversion happens.
        StartTime = DateTimeOffset.ParseExact(sStartTime, "yyyy-MM-dd HH:mm:ss zzz", null).DateTime;
        EndTime = DateTimeOffset.ParseExact(sEndTime, "yyyy-MM-dd HH:mm:ss zzz", null).DateTime;
        RewardDay = nRewardDay;
        LevelUpPackageEventEntryList = new List<LevelUpPackageEventEntry>();
        LevelUpPackageRemainingTime = 0;
    }
    public DateTime StartTime { get; private set; }
    public DateTime EndTime { get; private set; }
    public int RewardDay { get; private set; }
    public float LevelUpPackageRemainingTime { get; set; }
    public List<LevelUpPackageEventEntry> LevelUpPackageEventEntryList { get; private set; }
}
