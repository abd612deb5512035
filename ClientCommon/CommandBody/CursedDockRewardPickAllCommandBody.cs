/*
 * Empty Body subclass that carries no fields of its own.
 */
namespace ClientCommon.CommandBody
{
	public class CursedDockRewardPickAllCommandBody : Body
	{
	}
}
