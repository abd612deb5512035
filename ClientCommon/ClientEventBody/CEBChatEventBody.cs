/*
 * Chat payload holding a chat type byte, message text and a PDChatItem array.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ClientEventBody
{
	public class CEBChatEventBody : Body
	{
		public byte chatType;
		public string message;
		public PDChatItem[] chatItemList;
	}
}
