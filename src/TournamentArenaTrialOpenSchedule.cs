/// <summary>
/// One open time slot for the trial, identified by ScheduleId.
/// </summary>
public class TournamentArenaTrialOpenSchedule
{
	public TournamentArenaTrialOpenSchedule(int scheduleId, int openTime)
    {
        ScheduleId = scheduleId;
        OpenTime = openTime;
    }

    public int ScheduleId { get; set; }
    public int OpenTime { get; set; }
}
