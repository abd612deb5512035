/*
 * Links a costumeCollectionId to one costumeSeriesId and holds nothing else.
 */
namespace WebCommon
{
	public class WPDCostumeCollectionEntry
	{
		public int costumeCollectionId;
		public int costumeSeriesId;
	}
}
