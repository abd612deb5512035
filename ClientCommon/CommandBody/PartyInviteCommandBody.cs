/*
 * Carries the int account hero id of the one being invited.
 */
namespace ClientCommon.CommandBody
{
	public class PartyInviteCommandBody : Body
	{
		public int accountHeroId;
	}
}
