/*
 * No fields; abandoning the arena trial takes no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class TournamentArenaTrialAbandonCommandBody : Body
	{
	}
}
