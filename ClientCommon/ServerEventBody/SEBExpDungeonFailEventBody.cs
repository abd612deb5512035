/*
 * Exp dungeon fail event body: reward exp held as an int, and hero data.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBExpDungeonFailEventBody : Body
	{
		public int rewardExp;
		public PDAccountHero accountHero;
	}
}
