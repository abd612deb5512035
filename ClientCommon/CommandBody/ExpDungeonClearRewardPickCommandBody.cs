/*
 * Empty Body subclass; it carries no data beyond its type.
 */
namespace ClientCommon.CommandBody
{
	public class ExpDungeonClearRewardPickCommandBody : Body
	{
	}
}
