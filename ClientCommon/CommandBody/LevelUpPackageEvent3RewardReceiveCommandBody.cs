/*
 * Carries one int, entryId, selecting the entry whose reward is claimed.
 */
namespace ClientCommon.CommandBody
{
	public class LevelUpPackageEvent3RewardReceiveCommandBody : Body
	{
		public int entryId;
	}
}
