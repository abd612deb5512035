/*
 * Attack-start payload holding an attacker id, PDVector3 position, attack motion number and Y
 * rotation.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ClientEventBody
{
	public class CEBHeroBeginAttackEventBody : Body
	{
		public int attackerId;
		public PDVector3 position;
		public int attackMotionNo;
		public float rotationY;
	}
}
