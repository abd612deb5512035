/*
 * Carries a guildName string and an isAutoJoin flag that defaults to false.
 */
namespace ClientCommon.CommandBody
{
	public class GuildCreateCommandBody : Body
	{
		public string guildName;
		public bool isAutoJoin;
	}
}
