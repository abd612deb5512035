/*
 * Returns one bool, the ready state of the member after the change.
 */
namespace ClientCommon.CommandBody
{
	public class PartyDungeonMemberChangeReadyResponseBody : Body
	{
		public bool ready;
	}
}
