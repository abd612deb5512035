/*
 * Holds gold and ownGold, PDAccountHeroGearRune arrays for both gears, inheritGearOwned, and a
 * success flag.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class InheritGearRuneResponseBody : Body
	{
		public long gold;
		public int ownGold;
		public PDAccountHeroGearRune[] extractionGearRunes;
		public PDAccountHeroGearRune[] inheritGearRunes;
		public bool inheritGearOwned;
		public bool success;
	}
}
