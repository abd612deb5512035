/*
 * Series row that links a costumeId with a displayCostumeId.
 */
namespace WebCommon
{
	public class WPDCostumeSeries
	{
		public int costumeSeriesId;
		public int costumeId;
		public int displayCostumeId;
	}
}
