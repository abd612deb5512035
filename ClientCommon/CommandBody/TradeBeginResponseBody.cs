/*
 * Declares no fields; the trade begin reply carries no data.
 */
namespace ClientCommon.CommandBody
{
	public class TradeBeginResponseBody : Body
	{
	}
}
