/*
 * Declares no fields; the team battlefield info command takes no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class TeamBattlefieldInfoCommandBody : Body
	{
	}
}
