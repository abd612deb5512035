namespace WebCommon
{
	/// <summary>
	/// Two public ints, scheduleId and openTime, without behavior.
	/// </summary>
	public class WPDTournamentArenaTrialOpenSchedule
	{
		public int scheduleId;
		public int openTime;
	}
}
