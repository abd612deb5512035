/*
 * One advance quest: id, an int status and a target count.
 */
namespace ClientCommon.PacketData
{
	public class PDAdvanceQuest
	{
		public int advanceQuestId;
		public int status;
		public int targetCount;
	}
}
