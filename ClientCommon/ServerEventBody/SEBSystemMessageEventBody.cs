/*
 * Body subclass with a system message id, a PDSystemMessageValue array, an account hero id and a
 * PDChatItem.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ServerEventBody
{
	public class SEBSystemMessageEventBody : Body
	{
		public int systemMessageId;
		public PDSystemMessageValue[] systemMessageValues;
		public int accountHeroId;
		public PDChatItem chatItem;
	}
}
