/*
 * Gives the requiredDia for one step of a given constellation.
 */
namespace WebCommon
{
	public class WPDConstellationStep
	{
		public int constellationId;
		public int step;
		public int requiredDia;
	}
}
