using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBHeroHitEventBody : Body
	{
		public PDHitResult hitResult;
		public int accountHeroId;
		public int hp;
		public int maxHP;
		public PDKiller killer;
	}
}
