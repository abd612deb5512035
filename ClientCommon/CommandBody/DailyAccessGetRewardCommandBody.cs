/*
 * Body payload carrying a single int field named accessTime.
 */
namespace ClientCommon.CommandBody
{
	public class DailyAccessGetRewardCommandBody : Body
	{
		public int accessTime;
	}
}
