/*
 * Returns the player's own hero and an array of other account heroes.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class TournamentArenaTrialEnterResponseBody : Body
	{
		public PDAccountHero myAccountHero;
		public PDAccountHero[] accountHeroes;
	}
}
