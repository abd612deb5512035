/*
 * Mineral definition with names, a type and size, gold, magicPowder and ownDia amounts, mining and
 * regen durations, and a float miningRange.
 */
namespace WebCommon
{
	public class WPDGouthanMineMineral
	{
		public int mineralId;
		public string name;
		public string nameKey;
		public int type;
		public int size;
		public int ownGold;
		public int magicPowder;
		public int ownDia;
		public int miningDuration;
		public int regenDuration;
		public float miningRange;
	}
}
