/*
 * Reward subtype that adds an item id and a count.
 */
namespace ClientCommon.PacketData
{
	public class PDItemReward : PDReward
	{
		public int itemId;
		public int count;
	}
}
