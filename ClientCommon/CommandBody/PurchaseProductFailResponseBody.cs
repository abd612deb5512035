/*
 * Empty Body subclass; the purchase fail reply declares no fields.
 */
namespace ClientCommon.CommandBody
{
	public class PurchaseProductFailResponseBody : Body
	{
	}
}
