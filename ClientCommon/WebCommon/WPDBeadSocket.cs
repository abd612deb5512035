/*
 * Plain data record for one bead socket: socket and bead ids, exp and level.
 */
namespace WebCommon
{
	public class WPDBeadSocket
	{
		public int socketId;
		public string accountHeroBeadId;
		public int exp;
		public int level;
		public int beadId;
		public int beadRankId;
	}
}
