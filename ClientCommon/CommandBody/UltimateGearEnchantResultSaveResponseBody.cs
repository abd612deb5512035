/*
 * Returns the stored gear as a single PDAccountHeroGearEx.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class UltimateGearEnchantResultSaveResponseBody : Body
	{
		public PDAccountHeroGearEx accountHeroGear;
	}
}
