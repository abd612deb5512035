/*
 * No fields, so exiting the team battlefield takes no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class TeamBattlefieldExitCommandBody : Body
	{
	}
}
