/*
 * Plain class keyed by loginCount and rewardNo, with a type plus hero, gear, grade and item
 * fields.
 */
namespace WebCommon
{
	public class WPDAccumulateLoginRewardItem
	{
		public int loginCount;
		public int rewardNo;
		public int type;
		public int heroId;
		public int gearId;
		public int gearGrade;
		public int itemId;
		public int itemCount;
	}
}
