/*
 * A buff the guild owns, given as id and level with no timer.
 */
namespace ClientCommon.PacketData
{
	public class PDGuildOwnBuff
	{
		public int buffId;
		public int level;
	}
}
