/*
 * Links a tradition value and a rewardNo to one itemId, nothing more.
 */
namespace WebCommon
{
	public class WPDBossAnnihilationAvailableReward
	{
		public int tradition;
		public int rewardNo;
		public int itemId;
	}
}
