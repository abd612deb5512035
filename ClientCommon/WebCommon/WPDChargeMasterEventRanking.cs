/*
 * Maps a ranking to a minChargeUnOwnDia integer and holds fields only.
 */
namespace WebCommon
{
	public class WPDChargeMasterEventRanking
	{
		public int ranking;
		public int minChargeUnOwnDia;
	}
}
