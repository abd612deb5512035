/*
 * Carries one int, entryId, selecting the event entry whose reward is claimed.
 */
namespace ClientCommon.CommandBody
{
	public class LevelUpMasterEventEntryRewardReceiveCommandBody : Body
	{
		public int entryId;
	}
}
