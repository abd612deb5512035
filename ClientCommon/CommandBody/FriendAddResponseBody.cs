/*
 * Body payload holding an array of PDFriend named friends.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class FriendAddResponseBody : Body
	{
		public PDFriend[] friends;
	}
}
