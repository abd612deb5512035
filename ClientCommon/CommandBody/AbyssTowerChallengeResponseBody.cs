/*
 * Response holding one PDAccountHero, which serializes as tag 0 when it is null.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class AbyssTowerChallengeResponseBody : Body
	{
		public PDAccountHero myAccountHero;
	}
}
