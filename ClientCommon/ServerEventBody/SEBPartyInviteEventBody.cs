/*
 * Body subclass with a master name string, a long party instance id and an int master id.
 */
namespace ClientCommon.ServerEventBody
{
	public class SEBPartyInviteEventBody : Body
	{
		public string masterName;
		public long partyInstanceId;
		public int masterId;
	}
}
