namespace WebCommon
{
	/// <summary>
	/// Stores the start and end times as strings, plus an int rewardDay.
	/// </summary>
	public class WPDLevelUpPackageEvent
	{
		public string startTime;
		public string endTime;
		public int rewardDay;
	}
}
