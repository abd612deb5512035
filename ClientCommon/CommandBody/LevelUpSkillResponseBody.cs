/*
 * Holds gold, ownGold and magic powder, the skill's level and degree, and four required-amount
 * fields.
 */
namespace ClientCommon.CommandBody
{
	public class LevelUpSkillResponseBody : Body
	{
		public long gold;
		public int ownGold;
		public long magicPowder;
		public int skillLevel;
		public int skillDegree;
		public int requiredHeroLevel;
		public int requiredGold;
		public int requiredMagicPowder;
		public int requiredSkillDegree;
	}
}
