/*
 * Empty Body subclass; the trade lock reply carries no fields.
 */
namespace ClientCommon.CommandBody
{
	public class TradeLockResponseBody : Body
	{
	}
}
