/*
 * Holds an int dia, rune arrays for the extraction and inherit gears, and inheritGearOwned.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class InheritGearRunebyDiaResponseBody : Body
	{
		public int dia;
		public PDAccountHeroGearRune[] extractionGearRunes;
		public PDAccountHeroGearRune[] inheritGearRunes;
		public bool inheritGearOwned;
	}
}
