/*
 * Has the same shape as the first package event but holds its own entry type; the window, reward
 * day and countdown are set once here, and the entry list starts empty.
 */
using System;
using System.Collections.Generic;

public class LevelUpPackageEvent2
{
    public LevelUpPackageEvent2(string sStartTime, string sEndTime, int nRewardDay)
    {
        // ParseExact throws FormatException unless the text matches the pattern exactly, including
        // the numeric offset after the seconds.
        StartTime = DateTimeOffset.ParseExact(sStartTime, "yyyy-MM-dd HH:mm:ss zzz", null).DateTime;
        EndTime = DateTimeOffset.ParseExact(sEndTime, "yyyy-MM-dd HH:mm:ss zzz", null).DateTime;
        RewardDay = nRewardDay;
        LevelUpPackageEvent2EntryList = new List<LevelUpPackageEvent2Entry>();
        LevelUpPackage2RemainingTime = 0;
    }
    public DateTime StartTime { get; private set; }
    public DateTime EndTime { get; private set; }
    public int RewardDay { get; private set; }
    public float LevelUpPackage2RemainingTime { get; set; }
    public List<LevelUpPackageEvent2Entry> LevelUpPackageEvent2EntryList { get; private set; }
}
