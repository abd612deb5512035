/*
 * Body payload holding one PDAccountHeroGearEx named accountHeroGearEx.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class GearDetailMarketProductResponseBody : Body
	{
		public PDAccountHeroGearEx accountHeroGearEx;
	}
}
