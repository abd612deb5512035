namespace WebCommon
{
	/// <summary>
	/// Eight public string fields; the four time values are kept as text rather than DateTime.
	/// </summary>
	public class WPDLevelUpMasterEvent
	{
		public string name;
		public string nameKey;
		public string description;
		public string descriptionKey;
		public string startTime;
		public string endTime;
		public string rewardStartTime;
		public string rewardEndTime;
	}
}
