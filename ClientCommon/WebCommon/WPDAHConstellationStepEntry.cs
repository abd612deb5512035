/*
 * Plain class with a constellation id, step, cycle, entry id, an activated flag and failPoint.
 */
namespace WebCommon
{
	public class WPDAHConstellationStepEntry
	{
		public int constellationId;
		public int step;
		public int cycle;
		public int entryId;
		public bool activated;
		public int failPoint;
	}
}
