/*
 * Targets a hero by id and name, with message text and attached PDChatItem entries.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class WhisperChatCommandBody : Body
	{
		public int targetAccountHeroId;
		public string targetNicName;
		public string message;
		public PDChatItem[] chatItemList;
	}
}
