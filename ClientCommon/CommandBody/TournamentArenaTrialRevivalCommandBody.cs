/*
 * No fields, so revival in the arena trial takes no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class TournamentArenaTrialRevivalCommandBody : Body
	{
	}
}
