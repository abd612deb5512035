/*
 * Body payload carrying a single int field named accountHeroId.
 */
namespace ClientCommon.CommandBody
{
	public class FriendDeleteCommandBody : Body
	{
		public int accountHeroId;
	}
}
