namespace WebCommon
{
	/// <summary>
	/// Nine public int fields covering gear, item and pet ids and a count.
	/// </summary>
	public class WPDMainQuestReward
	{
		public int gearInstanceId;
		public int mainQuestId;
		public int rewardId;
		public int itemType;
		public int gearId;
		public int itemId;
		public int count;
		public int petId;
		public int petInstanceId;
	}
}
