/*
 * No fields, so a single clear reward pick takes no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class SkyDungeonClearRewardPickCommandBody : Body
	{
	}
}
