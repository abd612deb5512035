/*
 * Command body carrying one int, entryId.
 */
namespace ClientCommon.CommandBody
{
	public class AccumulateConsumeRewardReceiveCommandBody : Body
	{
		public int entryId;
	}
}
