/*
 * Day-numbered row with unOwnDia and ownDia amounts.
 */
namespace WebCommon
{
	public class WPDDay30DiaReward
	{
		public int day;
		public int unOwnDia;
		public int ownDia;
	}
}
