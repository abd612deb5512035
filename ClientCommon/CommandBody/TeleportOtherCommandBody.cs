/*
 * Carries the target continent id, position as PDVector3 and Y rotation.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class TeleportOtherCommandBody : Body
	{
		public int continentId;
		public PDVector3 position;
		public float rotationY;
	}
}
