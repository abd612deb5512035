/*
 * Carries one int, entryId, selecting the entry whose reward is claimed.
 */
namespace ClientCommon.CommandBody
{
	public class LevelUpPackageEvent2RewardReceiveCommandBody : Body
	{
		public int entryId;
	}
}
