/*
 * Body payload holding a friends array of PDFriend entries.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class FriendAddToNameResponseBody : Body
	{
		public PDFriend[] friends;
	}
}
