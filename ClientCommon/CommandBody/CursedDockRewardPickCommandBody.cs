/*
 * Empty Body subclass, so the type alone is the message.
 */
namespace ClientCommon.CommandBody
{
	public class CursedDockRewardPickCommandBody : Body
	{
	}
}
