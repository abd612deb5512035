/*
 * Plain class that holds a hero skill's level, degree and slot alongside the required hero level,
 * gold, magic powder, skill degree and max level.
 */
namespace WebCommon
{
	public class WPDAccountHeroSkill
	{
		public int heroSkillId;
		public int level;
		public int skillDegree;
		public int slotId;
		public int requiredHeroLevel;
		public int requiredGold;
		public int requiredMagicPowder;
		public int requiredSkillDegree;
		public int maxHeroSkillLevel;
	}
}
