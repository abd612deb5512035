/*
 * Per-level buff requirements, a duration and a float factor for a buffId.
 */
namespace WebCommon
{
	public class WPDGuildBuffLevel
	{
		public int buffId;
		public int level;
		public int requiredWaterOfLife;
		public int requiredUnOwnGold;
		public int duration;
		public float factor;
	}
}
