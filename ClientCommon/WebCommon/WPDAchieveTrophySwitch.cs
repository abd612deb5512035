/*
 * Plain class that pairs a trophy id with a switch id.
 */
namespace WebCommon
{
	public class WPDAchieveTrophySwitch
	{
		public int trophyId;
		public int switchId;
	}
}
