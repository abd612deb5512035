/*
 * No fields, so exiting the arena trial takes no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class TournamentArenaTrialExitCommandBody : Body
	{
	}
}
