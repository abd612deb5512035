/*
 * Body payload carrying one int, rewardNo, as its only field.
 */
namespace ClientCommon.CommandBody
{
	public class DailyActiveGetRewardCommandBody : Body
	{
		public int rewardNo;
	}
}
