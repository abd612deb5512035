/*
 * Empty Body subclass; the arena trial info reply declares no fields.
 */
namespace ClientCommon.CommandBody
{
	public class TournamentArenaTrialInfoResponseBody : Body
	{
	}
}
