/*
 * Returns the town state after revival: two statues, the player's own hero and the other heroes.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class TownRevivalResponseBody : Body
	{
		public PDArenaStatue arenaStatue;
		public PDGuildBattlefieldStatue guildBattlefieldStatue;
		/// <summary>
		/// The player's hero is a separate field from the accountHeroes array.
		/// </summary>
		public PDAccountHero myAccountHero;
		public PDAccountHero[] accountHeroes;
	}
}
