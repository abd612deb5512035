/*
 * Carries one int, storeType, as a plain number rather than an enum.
 */
namespace ClientCommon.CommandBody
{
	public class PackageProductListCommandBody : Body
	{
		public int storeType;
	}
}
