/*
 * Read-only record of one sharing event: its ContentType and Content, RewardLimitCount,
 * TargetLevel, a StartTime to EndTime window and an ImageName. Values are stored exactly as
 * passed, and the order of StartTime and EndTime is not checked.
 */
using System;
using UnityEngine;

public class SharingEvent
{
    public SharingEvent(int eventId, int contentType, string content, int rewardLimitCount, int targetLevel, DateTime startTime, DateTime endTime, string imageName)
    {
        EventId = eventId;
        ContentType = contentType;
        Content = content;
        RewardLimitCount = rewardLimitCount;
        TargetLevel = targetLevel;
        StartTime = startTime;
        EndTime = endTime;
        ImageName = imageName;
}

    public int EventId { get;private set; }
    public int ContentType { get; private set; }
    public string Content { get; private set; }
    public int RewardLimitCount { get; private set; }
    public int TargetLevel { get; private set; }
    public DateTime StartTime { get; private set; }
    public DateTime EndTime { get; private set; }
    public string ImageName { get; private set; }

}
