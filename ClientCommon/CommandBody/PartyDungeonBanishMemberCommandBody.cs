/*
 * Body subclass carrying the int id of the dungeon member to banish.
 */
namespace ClientCommon.CommandBody
{
	public class PartyDungeonBanishMemberCommandBody : Body
	{
		public int targetMemberId;
	}
}
