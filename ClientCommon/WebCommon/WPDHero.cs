/*
 * Hero definition with names and descriptions, float attack and hit ranges, four base stat
 * integers, a parentHeroId, and a float viewScale.
 */
namespace WebCommon
{
	public class WPDHero
	{
		public int heroId;
		public string name;
		public string nameKey;
		public string description;
		public string descriptionKey;
		public float attackRange;
		public float hitRange;
		public int statStrength;
		public int statAgility;
		public int statStamina;
		public int statIntelligence;
		public int parentHeroId;
		public float viewScale;
	}
}
