/*
 * No fields, so exiting the arena final takes no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class TournamentArenaFinalExitCommandBody : Body
	{
	}
}
