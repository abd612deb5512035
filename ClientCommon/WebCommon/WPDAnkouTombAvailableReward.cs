/*
 * Plain class with tradition, a reward number, an item id and an isAdvanced flag.
 */
namespace WebCommon
{
	public class WPDAnkouTombAvailableReward
	{
		public int tradition;
		public int rewardNo;
		public int itemId;
		public bool isAdvanced;
	}
}
