/*
 * Returns the party's long instance id with its auto-accept and distribution settings.
 */
namespace ClientCommon.CommandBody
{
	public class PartyInviteResponseBody : Body
	{
		public long partyInstanceId;
		public bool autoAccept;
		public int distributionType;
	}
}
