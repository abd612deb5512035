/*
 * Carries the destination position as PDVector3 and the Y rotation.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class TeleportSameCommandBody : Body
	{
		public PDVector3 position;
		public float rotationY;
	}
}
