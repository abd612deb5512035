/*
 * Holds one PDAccountHeroGearEx value in accountHeroGear, which is null unless assigned.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class IdentifyGearResponseBody : Body
	{
		public PDAccountHeroGearEx accountHeroGear;
	}
}
