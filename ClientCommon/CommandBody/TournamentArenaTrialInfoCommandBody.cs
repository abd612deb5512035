/*
 * Declares no fields; the arena trial info command takes no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class TournamentArenaTrialInfoCommandBody : Body
	{
	}
}
