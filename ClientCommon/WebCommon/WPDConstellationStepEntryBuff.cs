/*
 * Shares the four id fields of WPDConstellationStepEntry and adds an attrId and a float value.
 */
namespace WebCommon
{
	public class WPDConstellationStepEntryBuff
	{
		public int constellationId;
		public int step;
		public int cycle;
		public int entryId;
		public int attrId;
		public float value;
	}
}
