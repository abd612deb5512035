/*
 * Identifies one cycle by its constellationId, step and cycle numbers.
 */
namespace WebCommon
{
	public class WPDConstellationCycle
	{
		public int constellationId;
		public int step;
		public int cycle;
	}
}
