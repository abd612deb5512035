/*
 * Maps a ranking to a minConsumeUnOwnDia integer and holds fields only.
 */
namespace WebCommon
{
	public class WPDConsumeMasterEventRanking
	{
		public int ranking;
		public int minConsumeUnOwnDia;
	}
}
