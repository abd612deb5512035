/*
 * Declares no fields; the gold registration reply carries no data.
 */
namespace ClientCommon.CommandBody
{
	public class TradeRegisterGoldResponseBody : Body
	{
	}
}
