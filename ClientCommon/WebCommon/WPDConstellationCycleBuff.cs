/*
 * Attaches an attrId and a float value to one constellation step cycle.
 */
namespace WebCommon
{
	public class WPDConstellationCycleBuff
	{
		public int constellationId;
		public int step;
		public int cycle;
		public int attrId;
		public float value;
	}
}
