/*
 * Carries one int, entryId, selecting the entry whose reward is claimed.
 */
namespace ClientCommon.CommandBody
{
	public class LuckyBagEventRewardReceiveCommandBody : Body
	{
		public int entryId;
	}
}
