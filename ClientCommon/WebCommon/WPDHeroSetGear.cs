/*
 * Holds five public int fields, heroId through enchantLevel, without any logic.
 */
namespace WebCommon
{
	public class WPDHeroSetGear
	{
		public int heroId;
		public int tier;
		public int gearId;
		public int grade;
		public int enchantLevel;
	}
}
