/*
 * Holds one PDAccountHero value, without the dia field of the dia variant.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class LastTaskRewardGoldAccomplishedResponseBody : Body
	{
		public PDAccountHero accountHero;
	}
}
