/*
 * Maps a ranking value to a minKillCount integer and holds fields only.
 */
namespace WebCommon
{
	public class WPDBossSlayerEventRanking
	{
		public int ranking;
		public int minKillCount;
	}
}
