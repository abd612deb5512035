/*
 * Per-monster entry in an essence exchange round: received flag and essence count.
 */
namespace ClientCommon.PacketData
{
	public class PDAccountHeroEssenceExchangeRoundEntry
	{
		public int monsterCharacterId;
		public bool received;
		public int useEssenceCount;
	}
}
