/*
 * Empty Body subclass, so the type alone carries the message.
 */
namespace ClientCommon.CommandBody
{
	public class CursedDockAbandonCommandBody : Body
	{
	}
}
