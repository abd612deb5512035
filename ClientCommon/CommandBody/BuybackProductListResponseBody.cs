/*
 * Response holding totalCount, page and a PDBuybackProduct array.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class BuybackProductListResponseBody : Body
	{
		public int totalCount;
		public int page;
		public PDBuybackProduct[] buybackProducts;
	}
}
