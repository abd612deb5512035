/*
 * Plain class keyed by trophy, switch and entry ids, with progressPercentage and
 * requiredAchievePoint.
 */
namespace WebCommon
{
	public class WPDAchieveTrophySwitchEntry
	{
		public int trophyId;
		public int switchId;
		public int entryId;
		public int progressPercentage;
		public int requiredAchievePoint;
	}
}
