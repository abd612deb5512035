/*
 * Pairs a guild product id with a count.
 */
namespace ClientCommon.PacketData
{
	public class PDAccountHeroGuildProductCount
	{
		public int productId;
		public int count;
	}
}
