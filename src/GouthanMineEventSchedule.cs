/// <summary>
/// Describes one event schedule window by id, with integer start and end times and a float reward
/// factor, all set by the constructor.
/// </summary>
public class GouthanMineEventSchedule
{
    public GouthanMineEventSchedule(int nScheduleId, int nStartTime, int nEndTime, float fRewardFactor)
    {
        ScheduleId = nScheduleId;
        StartTime = nStartTime;
        EndTime = nEndTime;
        RewardFactor = fRewardFactor;
    }

    public int ScheduleId { get; private set; }
    public int StartTime { get; private set; }
    public int EndTime { get; private set; }
    public float RewardFactor { get; private set; }
}
