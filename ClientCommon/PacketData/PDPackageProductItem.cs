/*
 * One item of a package product: its id, item id, count and owned flag.
 */
namespace ClientCommon.PacketData
{
	public class PDPackageProductItem
	{
		public int id;
		public int itemId;
		public int count;
		public bool owned;
	}
}
