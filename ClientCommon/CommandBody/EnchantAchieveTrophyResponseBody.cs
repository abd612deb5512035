/*
 * Body payload of six ints: dia, achievePoint, enchantCount, trophyId, switchId and entryId.
 */
namespace ClientCommon.CommandBody
{
	public class EnchantAchieveTrophyResponseBody : Body
	{
		public int dia;
		public int achievePoint;
		public int enchantCount;
		public int trophyId;
		public int switchId;
		public int entryId;
	}
}
