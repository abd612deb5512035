/*
 * Plain class that pairs a trophy id with a required achieve id.
 */
namespace WebCommon
{
	public class WPDAchieveTrophy
	{
		public int trophyId;
		public int requiredAchieveId;
	}
}
