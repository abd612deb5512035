namespace WebCommon
{
	/// <summary>
	/// Has the same string times and rewardDay as the other package-event classes, as a separate
	/// type.
	/// </summary>
	public class WPDLevelUpPackageEvent3
	{
		public string startTime;
		public string endTime;
		public int rewardDay;
	}
}
