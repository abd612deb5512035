/*
 * Body payload carrying a single int receiveDays field and nothing else.
 */
namespace ClientCommon.CommandBody
{
	public class Day30RewardReceiveCommandBody : Body
	{
		public int receiveDays;
	}
}
