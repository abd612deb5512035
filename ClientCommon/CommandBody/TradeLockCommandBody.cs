/*
 * Declares no fields; locking a trade takes no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class TradeLockCommandBody : Body
	{
	}
}
