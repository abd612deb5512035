/*
 * Command body carrying one int, loginCount.
 */
namespace ClientCommon.CommandBody
{
	public class AccumulateLoginGetRewardCommandBody : Body
	{
		public int loginCount;
	}
}
