/*
 * Carries one int, entryId, selecting the entry whose reward is claimed.
 */
namespace ClientCommon.CommandBody
{
	public class LevelUpPackageEventRewardReceiveCommandBody : Body
	{
		public int entryId;
	}
}
