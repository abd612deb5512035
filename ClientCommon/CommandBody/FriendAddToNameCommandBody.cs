/*
 * Body payload with a string name and an int type.
 */
namespace ClientCommon.CommandBody
{
	public class FriendAddToNameCommandBody : Body
	{
		public string name;
		public int type;
	}
}
