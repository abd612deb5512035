/*
 * Declares no fields; entering the arena trial carries no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class TournamentArenaTrialEnterCommandBody : Body
	{
	}
}
