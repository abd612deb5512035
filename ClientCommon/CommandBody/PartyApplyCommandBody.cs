/*
 * Carries one long, instanceId, naming the party instance the request refers to.
 */
namespace ClientCommon.CommandBody
{
	public class PartyApplyCommandBody : Body
	{
		public long instanceId;
	}
}
