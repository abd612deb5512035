/*
 * Empty Body subclass; nothing beyond the type is carried here.
 */
namespace ClientCommon.CommandBody
{
	public class CursedDockStartResponseBody : Body
	{
	}
}
