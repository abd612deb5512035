/*
 * Gear instance with a grade, an owned flag, enchant and elemental levels, a socketCount and a
 * rewardId.
 */
namespace WebCommon
{
	public class WPDGearInstance
	{
		public int gearInstanceId;
		public int grade;
		public bool owned;
		public int enchantLevel;
		public int elemental;
		public int elementalLevel;
		public int socketCount;
		public int rewardId;
	}
}
