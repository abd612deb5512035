/*
 * Carries one string, guildName, the name the search is made by.
 */
namespace ClientCommon.CommandBody
{
	public class GuildSearchByNameCommandBody : Body
	{
		public string guildName;
	}
}
