/*
 * Pairs a magic powder exchange product id with how many times it has been bought.
 */
namespace ClientCommon.PacketData
{
	public class PDMagicPowderExchangeProductBuyCount
	{
		public int productId;
		public int count;
	}
}
