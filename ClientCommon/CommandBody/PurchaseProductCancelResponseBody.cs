/*
 * Empty Body subclass; the purchase cancel reply carries no fields.
 */
namespace ClientCommon.CommandBody
{
	public class PurchaseProductCancelResponseBody : Body
	{
	}
}
