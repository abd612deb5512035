/*
 * Holds an accepted flag, the party instanceId, masterId, autoAccept, an int distributionType, and
 * PDPartyMember entries.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class PartyApplyResponseBody : Body
	{
		public bool accepted;
		public long instanceId;
		public int masterId;
		public bool autoAccept;
		public int distributionType;
		public PDPartyMember[] members;
	}
}
