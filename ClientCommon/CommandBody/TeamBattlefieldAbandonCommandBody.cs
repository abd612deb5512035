/*
 * No fields; abandoning the team battlefield takes no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class TeamBattlefieldAbandonCommandBody : Body
	{
	}
}
