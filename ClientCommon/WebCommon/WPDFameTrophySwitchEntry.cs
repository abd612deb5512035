/*
 * Switch entry with a progressPercentage and a requiredItemCount.
 */
namespace WebCommon
{
	public class WPDFameTrophySwitchEntry
	{
		public int trophyId;
		public int switchId;
		public int entryId;
		public int progressPercentage;
		public int requiredItemCount;
	}
}
