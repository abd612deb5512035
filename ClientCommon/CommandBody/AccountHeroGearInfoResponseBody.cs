/*
 * Response holding one PDAccountHeroGearEx, targetAccountHeroGear.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class AccountHeroGearInfoResponseBody : Body
	{
		public PDAccountHeroGearEx targetAccountHeroGear;
	}
}
