/*
 * Body payload carrying one int, entryId, as its only field.
 */
namespace ClientCommon.CommandBody
{
	public class DailyChargeRewardReceiveCommandBody : Body
	{
		public int entryId;
	}
}
