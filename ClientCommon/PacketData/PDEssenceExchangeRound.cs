/*
 * Round number, received flag and the per-monster entries.
 */
namespace ClientCommon.PacketData
{
	public class PDEssenceExchangeRound
	{
		public int no;
		public bool received;
		public PDAccountHeroEssenceExchangeRoundEntry[] entries;
	}
}
