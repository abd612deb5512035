/*
 * Exp dungeon wave start: wave number and that wave's monster instances.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBExpDungeonWaveStartEventBody : Body
	{
		public int wave;
		public PDExpDungeonMonsterInstance[] monsters;
	}
}
