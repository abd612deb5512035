/*
 * Holds an int monsterHp, a long instanceId and a PDRanking array.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class GuildDungeonInfoResponseBody : Body
	{
		public int monsterHp;
		public long instanceId;
		public PDRanking[] rankings;
	}
}
