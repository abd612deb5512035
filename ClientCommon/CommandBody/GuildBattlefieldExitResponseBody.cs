/*
 * Holds two ints, hp and continentId, both zero when left unset.
 */
namespace ClientCommon.CommandBody
{
	public class GuildBattlefieldExitResponseBody : Body
	{
		public int hp;
		public int continentId;
	}
}
