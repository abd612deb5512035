/*
 * Returns a single int guildPoint as the only field.
 */
namespace ClientCommon.CommandBody
{
	public class UseGuildPointResponseBody : Body
	{
		public int guildPoint;
	}
}
