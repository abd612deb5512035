/*
 * Body payload with an int accountHeroId and an int type.
 */
namespace ClientCommon.CommandBody
{
	public class FriendAddCommandBody : Body
	{
		public int accountHeroId;
		public int type;
	}
}
