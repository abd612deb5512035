/*
 * Attribute id and float value tagged with a pet instance id.
 */
namespace ClientCommon.PacketData
{
	public class PDAttribute
	{
		public int petInstanceId;
		public int id;
		public float value;
	}
}
