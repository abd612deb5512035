/*
 * Body payload holding the friends array of PDFriend, nothing else.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class FriendDeleteResponseBody : Body
	{
		public PDFriend[] friends;
	}
}
