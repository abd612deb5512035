/*
 * Body payload holding a PDFriend array named friends, only.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class FriendListResponseBody : Body
	{
		public PDFriend[] friends;
	}
}
