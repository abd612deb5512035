/*
 * Holds the joined party's master id, settings and a PDPartyMember array of its members.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class PartyInvitationAcceptResponseBody : Body
	{
		public int masterId;
		public bool autoAccept;
		public int distributionType;
		public PDPartyMember[] members;
	}
}
