/*
 * One entry under a constellationId, step and cycle, with gold, successRate, failPoint and
 * starEssense integers.
 */
namespace WebCommon
{
	public class WPDConstellationStepEntry
	{
		public int constellationId;
		public int step;
		public int cycle;
		public int entryId;
		public int starEssense;
		public int requiredGold;
		public int successRate;
		public int failPoint;
	}
}
