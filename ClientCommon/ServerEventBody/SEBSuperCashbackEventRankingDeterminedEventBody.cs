/*
 * Body subclass with entry id, ranking and cashbackBonusUnOwnDia integers.
 */
namespace ClientCommon.ServerEventBody
{
	public class SEBSuperCashbackEventRankingDeterminedEventBody : Body
	{
		public int entryId;
		public int ranking;
		public int cashbackBonusUnOwnDia;
	}
}
