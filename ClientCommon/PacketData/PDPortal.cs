/*
 * Portal record pairing a portal id with the floor number it links to.
 */
namespace ClientCommon.PacketData
{
	public class PDPortal
	{
		public int linkedFloor;
		public int portalId;
	}
}
