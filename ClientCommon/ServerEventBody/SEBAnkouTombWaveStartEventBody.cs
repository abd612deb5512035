/*
 * Ankou tomb wave start: the wave number and that wave's monster instances.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBAnkouTombWaveStartEventBody : Body
	{
		public int wave;
		public PDAnkouTombMonsterInstance[] monsters;
	}
}
