/*
 * Returns the new floor state: position, Y rotation, members, portals and a single monster.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class SecretChamberPortalExitResponseBody : Body
	{
		public PDVector3 position;
		public float rotationY;
		public PDAccountHero[] members;
		public PDPortal[] portals;
		/// <summary>
		/// Only one monster instance is carried here, not an array.
		/// </summary>
		public PDMonsterInstance monster;
	}
}
