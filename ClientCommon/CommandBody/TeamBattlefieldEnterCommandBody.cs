/*
 * Declares no fields; entering the team battlefield carries no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class TeamBattlefieldEnterCommandBody : Body
	{
	}
}
