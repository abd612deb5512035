/*
 * Holds myAccountHero apart from the accountHeroes array, both of type PDAccountHero.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class GuildBattlefieldEnterResponseBody : Body
	{
		public PDAccountHero myAccountHero;
		public PDAccountHero[] accountHeroes;
	}
}
