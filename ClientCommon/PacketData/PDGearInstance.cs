/*
 * Gear instance with grade, enchant and elemental levels, socket count and an attribute array.
 */
namespace ClientCommon.PacketData
{
	public class PDGearInstance
	{
		public int id;
		public int grade;
		public bool owned;
		public int enchantLevel;
		public int elemental;
		public int elementalLevel;
		public int socketCount;
		public PDAccountHeroGearAttribute[] attributes;
	}
}
