/*
 * Cursed dock NPC hit: the NPC's hp as a float and the hit result.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBCursedDockNpcHitEventBody : Body
	{
		public float hp;
		public PDHitResult hitResult;
	}
}
