/*
 * Body subclass that wraps one PDPartyMember record in field member.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBPartyMemberEnterEventBody : Body
	{
		public PDPartyMember member;
	}
}
