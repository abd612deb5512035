/*
 * Ultimate enchant cost per awakening level: gold, unOwnDia and one material item.
 */
namespace WebCommon
{
	public class WPDUltimateEnchantRecipe
	{
		public int ultimateAwakeningLevel;
		public int gold;
		public int unOwnDia;
		public int materialItemId;
		public int materialItemCount;
	}
}
