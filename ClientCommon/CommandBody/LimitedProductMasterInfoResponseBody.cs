/*
 * Holds one array of PDLimitedProductMaster values in limitedProductMasters.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class LimitedProductMasterInfoResponseBody : Body
	{
		public PDLimitedProductMaster[] limitedProductMasters;
	}
}
