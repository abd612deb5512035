/*
 * Holds PDPackageProduct entries and PDPackageProductItem entries in two arrays.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class PackageProductListResponseBody : Body
	{
		public PDPackageProduct[] packageProducts;
		public PDPackageProductItem[] packageProductItems;
	}
}
