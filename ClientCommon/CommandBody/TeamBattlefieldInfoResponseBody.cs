/*
 * Returns a single int member count.
 */
namespace ClientCommon.CommandBody
{
	public class TeamBattlefieldInfoResponseBody : Body
	{
		public int memberCount;
	}
}
