/*
 * Declares no fields; the purchase product list takes no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class PurchaseProductListCommandBody : Body
	{
	}
}
