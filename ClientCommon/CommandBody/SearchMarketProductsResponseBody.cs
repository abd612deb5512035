/*
 * Returns one page of market search items with the total count and page number.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class SearchMarketProductsResponseBody : Body
	{
		public PDSearchMarketProductItem[] searchMarketProductItems;
		/// <summary>
		/// totalCount is separate from the array, so it can exceed the items on this page.
		/// </summary>
		public int totalCount;
		public int page;
	}
}
