/*
 * Carries an int buffId together with an int level for that buff.
 */
namespace ClientCommon.CommandBody
{
	public class GuildOwnBuffReceiveCommandBody : Body
	{
		public int buffId;
		public int level;
	}
}
