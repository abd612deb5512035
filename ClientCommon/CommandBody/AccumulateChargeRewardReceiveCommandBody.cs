/*
 * Command body carrying one int, entryId.
 */
namespace ClientCommon.CommandBody
{
	public class AccumulateChargeRewardReceiveCommandBody : Body
	{
		public int entryId;
	}
}
