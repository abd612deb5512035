/*
 * Body subclass that describes a party through a long instance id, a master id, an autoAccept
 * flag, an int distributionType and a PDPartyMember array.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBPartyApplicationAcceptedEventBody : Body
	{
		public long partyInstanceId;
		public int masterId;
		public bool autoAccept;
		public int distributionType;
		public PDPartyMember[] members;
	}
}
