namespace WebCommon
{
	/// <summary>
	/// Has the same fields as WPDLevelUpPackageEvent, declared as a separate type.
	/// </summary>
	public class WPDLevelUpPackageEvent2
	{
		public string startTime;
		public string endTime;
		public int rewardDay;
	}
}
