/*
 * Pairs a mount additional enchant id with an entry id.
 */
namespace ClientCommon.PacketData
{
	public class PDMountAdditionalEnchant
	{
		public int enchantId;
		public int entryId;
	}
}
