/*
 * Empty Body subclass; it declares no fields at all.
 */
namespace ClientCommon.CommandBody
{
	public class EnchantMountCommandBody : Body
	{
	}
}
