namespace WebCommon
{
	/// <summary>
	/// Start and end are System.DateTime values here, not strings as in the level-up event classes.
	/// </summary>
	public class WPDSharingEvent
	{
		public System.DateTime startTime;
		public System.DateTime endTime;
		public int eventId;
		public int contentType;
		public string content;
		public int rewardLimitCount;
		public int targetLevel;
		public string imageName;
	}
}
