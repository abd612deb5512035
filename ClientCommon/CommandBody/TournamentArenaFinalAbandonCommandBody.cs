/*
 * No fields; abandoning the tournament arena final takes no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class TournamentArenaFinalAbandonCommandBody : Body
	{
	}
}
