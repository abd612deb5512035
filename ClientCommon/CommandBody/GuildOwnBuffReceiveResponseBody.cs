/*
 * Holds an int level and a float remainingTime, both zero by default.
 */
namespace ClientCommon.CommandBody
{
	public class GuildOwnBuffReceiveResponseBody : Body
	{
		public int level;
		public float remainingTime;
	}
}
