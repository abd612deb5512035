/*
 * Declares no fields; entering the arena final carries no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class TournamentArenaFinalEnterCommandBody : Body
	{
	}
}
