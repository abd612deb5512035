/*
 * Identifies the party invitation being accepted by its long party instance id.
 */
namespace ClientCommon.CommandBody
{
	public class PartyInvitationAcceptCommandBody : Body
	{
		public long partyInstanceId;
	}
}
