/*
 * Chat event body: chat type, sender and target account hero ids with their nic names, the message
 * text, and an array of attached chat items.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBChatEventBody : Body
	{
		public int chatType;
		public int senderAccountHeroId;
		public string senderNicName;
		public string message;
		public int targetAccountHeroId;
		public string targetNicName;
		public PDChatItem[] chatItemList;
	}
}
