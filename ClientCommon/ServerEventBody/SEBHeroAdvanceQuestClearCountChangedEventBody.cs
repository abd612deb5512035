/*
 * Hero advance quest update: quest id, status and clear count.
 */
namespace ClientCommon.ServerEventBody
{
	public class SEBHeroAdvanceQuestClearCountChangedEventBody : Body
	{
		public int heroAdvanceQuestId;
		public int status;
		public int clearCount;
	}
}
