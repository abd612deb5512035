/*
 * Gear definition with fields only. It holds names and descriptions, the gear type, hero, tier and
 * required level, and attack values. Socket count bounds and a next tier id follow, then four stat
 * requirements, and finally an ultimate flag with two compose result ids.
 */
namespace WebCommon
{
	public class WPDGear
	{
		public int gearId;
		public string name;
		public string nameKey;
		public string description;
		public string descriptionKey;
		public int gearType;
		public int heroId;
		public int tier;
		public int requiredHeroLevel;
		/// <summary>
		/// This flag is an int, unlike the bool isUltimateGear below.
		/// </summary>
		public int twoHand;
		public int attackMotionCount;
		public float attackRange;
		public int minSocketCount;
		public int maxSocketCount;
		public int nextTierGearId;
		public int requiredStrength;
		public int requiredAgility;
		public int requiredIntelligence;
		public int requiredStamina;
		public bool isUltimateGear;
		public int ultimateComposeResultGearId1;
		public int ultimateComposeResultGearId2;
	}
}
