/*
 * Adds no fields to Body, so an instance carries only Body's data.
 */
namespace ClientCommon.CommandBody
{
	public class GuildDisbandCancelCommandBody : Body
	{
	}
}
