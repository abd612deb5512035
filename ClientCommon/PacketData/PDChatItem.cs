/*
 * Chat item attachment: type, item id, gear Guid, two flags and position.
 */
using System;

namespace ClientCommon.PacketData
{
	public class PDChatItem
	{
		public int type;
		public int itemId;
		public bool owned;
		public Guid accountHeroGearId;
		public bool isBlessed;
		public int position;
	}
}
