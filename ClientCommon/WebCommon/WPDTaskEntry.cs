namespace WebCommon
{
	/// <summary>
	/// Holds ints, name strings and a bool isLastTask, with date kept as a string rather than
	/// DateTime.
	/// </summary>
	public class WPDTaskEntry
	{
		public int entryId;
		public string name;
		public string nameKey;
		public bool isLastTask;
		public int lastTaskRewardType;
		public int rewardDiv1;
		public int rewardDiv2;
		public int rewardDiv3;
		public int receivedEntryId;
		public string date;
		public int activationNo;
	}
}
