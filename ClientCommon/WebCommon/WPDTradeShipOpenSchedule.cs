namespace WebCommon
{
	/// <summary>
	/// Two public ints, scheduleId and openTime, like the arena schedule class.
	/// </summary>
	public class WPDTradeShipOpenSchedule
	{
		public int scheduleId;
		public int openTime;
	}
}
