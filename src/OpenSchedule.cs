/// <summary>
/// One open time slot of a scheduled content (arena, trial, tomb, ...), identified by ScheduleId.
/// </summary>
public class OpenSchedule
{
	public OpenSchedule(int scheduleId, int openTime)
    {
        ScheduleId = scheduleId;
        OpenTime = openTime;
    }

    public int ScheduleId { get; set; }
    public int OpenTime { get; set; }
}
