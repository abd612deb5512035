/*
 * Cast-start payload holding attacker and skill ids, a hero Y rotation, then the hero and target
 * PDVector3 positions.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ClientEventBody
{
	public class CEBHeroBeginCastEventBody : Body
	{
		public int attackerId;
		public int skillId;
		public float heroRotationY;
		public PDVector3 heroPosition;
		public PDVector3 targetPosition;
	}
}
