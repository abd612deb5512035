/*
 * Empty Body subclass, so only the type is sent.
 */
namespace ClientCommon.CommandBody
{
	public class ExpDungeonPlayCommandBody : Body
	{
	}
}
