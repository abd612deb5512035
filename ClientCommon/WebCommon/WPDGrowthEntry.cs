/*
 * Growth entry with a description and its key, plus an isAdvancedEntry flag.
 */
namespace WebCommon
{
	public class WPDGrowthEntry
	{
		public int entryId;
		public string description;
		public string descriptionKey;
		public bool isAdvancedEntry;
	}
}
