/*
 * Pet instance with an id, a level and an array of PDAttribute values.
 */
namespace ClientCommon.PacketData
{
	public class PDPetInstance
	{
		public int id;
		public int level;
		public PDAttribute[] attributes;
	}
}
