/*
 * Returns hp and the int continent id after exiting.
 */
namespace ClientCommon.CommandBody
{
	public class TeamBattlefieldExitResponseBody : Body
	{
		public int hp;
		public int continentId;
	}
}
