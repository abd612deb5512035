/*
 * Body payload carrying a single int entryId field, and nothing else.
 */
namespace ClientCommon.CommandBody
{
	public class ContinuationChargeRewardReceiveCommandBody : Body
	{
		public int entryId;
	}
}
