/*
 * Float value and attrId for one hero achievement.
 */
namespace WebCommon
{
	public class WPDHeroAchieveBuff
	{
		public int heroId;
		public int achieveId;
		public int attrId;
		public float value;
	}
}
