/*
 * Pairs a product id with a bought count.
 */
namespace ClientCommon.PacketData
{
	public class PDBuyCount
	{
		public int productId;
		public int count;
	}
}
