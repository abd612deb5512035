/*
 * Empty Body subclass; the landing reply declares no fields.
 */
namespace ClientCommon.CommandBody
{
	public class StartLandingResponseBody : Body
	{
	}
}
