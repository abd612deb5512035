/*
 * Body payload holding an array of PDFriend named addedFriends.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class FriendAddRecommendResponseBody : Body
	{
		public PDFriend[] addedFriends;
	}
}
