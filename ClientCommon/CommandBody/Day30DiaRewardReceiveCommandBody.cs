/*
 * Body payload carrying a single int field named receiveDays.
 */
namespace ClientCommon.CommandBody
{
	public class Day30DiaRewardReceiveCommandBody : Body
	{
		public int receiveDays;
	}
}
