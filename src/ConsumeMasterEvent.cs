/*
 * Builds a consume-master event from server strings, replacing the name and description with
 * client texts and parsing four times; its ranking tiers hold per-rank rewards and a reward flag,
 * which Reset clears along with MyRanking.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// 소비 마스터 이벤트: 기간, 순위별 보상과 내 순위
/// </summary>
public class ConsumeMasterEvent
{
    public ConsumeMasterEvent(string name, string nameKey, string description, string descriptionKey, string startTime, string endTime, string rewardStartTime, string rewardEndTime)
    {
        Name = name;
        NameKey = nameKey;
        // The raw name is replaced by the Dic text for NameKey; a key missing from Dic throws
        // KeyNotFoundException, and the same holds for DescriptionKey below.
        Name = Config.instance.Dic[NameKey];
        Description = description;
        DescriptionKey = descriptionKey;
        Description = Config.instance.Dic[DescriptionKey];
        // ParseExact demands exactly this pattern, ending in a zone offset such as +09:00, and
        // uses the current culture; .DateTime keeps the clock time as written and drops the
        // offset.
        StartTime = DateTimeOffset.ParseExact(startTime, "yyyy-MM-dd HH:mm:ss zzz", null).DateTime;
        EndTime = DateTimeOffset.ParseExact(endTime, "yyyy-MM-dd HH:mm:ss zzz", null).DateTime;
        RewardStartTime = DateTimeOffset.ParseExact(rewardStartTime, "yyyy-MM-dd HH:mm:ss zzz", null).DateTime;
        RewardEndTime = DateTimeOffset.ParseExact(rewardEndTime, "yyyy-MM-dd HH:mm:ss zzz", null).DateTime;
    }

    public List<ConsumeMasterEventRanking> ConsumeMasterEventRankingList { get; set; } = new List<ConsumeMasterEventRanking>();
    public string Description { get; set; }
    public string DescriptionKey { get; set; }
    public DateTime EndTime { get; set; }
    public int MyRanking { get; set; }
    public string Name { get; set; }
    public string NameKey { get; set; }
    public DateTime RewardEndTime { get; set; }
    public DateTime RewardStartTime { get; set; }
    public DateTime StartTime { get; set; }

    /// <summary>
    /// 내 순위와 보상 수령 표시를 지운다.
    /// </summary>
    public void Reset()
    {
        MyRanking = 0;
        foreach (ConsumeMasterEventRanking ranking in ConsumeMasterEventRankingList)
            ranking.IsRewarded = false;
    }
}
