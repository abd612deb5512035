/*
 * Empty Body subclass; the ping log reply declares no fields.
 */
namespace ClientCommon.CommandBody
{
	public class PingLogAddResponseBody : Body
	{
	}
}
