/*
 * Declares no fields; revival in the arena final takes no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class TournamentArenaFinalRevivalCommandBody : Body
	{
	}
}
