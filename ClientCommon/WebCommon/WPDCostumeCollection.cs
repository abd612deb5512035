/*
 * Collection row with a name key, grade, activation item and count, and a sortNo.
 */
namespace WebCommon
{
	public class WPDCostumeCollection
	{
		public int costumeCollectionId;
		public string nameKey;
		public int grade;
		public int activateItemId;
		public int activateItemCount;
		public int sortNo;
	}
}
