/*
 * Hero cast start: hero id, target position, hero Y rotation, skill id and skill degree.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBHeroBeginCastEventBody : Body
	{
		public int accountHeroId;
		public PDVector3 targetPosition;
		public float heroRotationY;
		public int skillId;
		public int skillDegree;
	}
}
