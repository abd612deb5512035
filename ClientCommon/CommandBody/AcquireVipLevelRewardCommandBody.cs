/*
 * Command body carrying one int, vipLevel.
 */
namespace ClientCommon.CommandBody
{
	public class AcquireVipLevelRewardCommandBody : Body
	{
		public int vipLevel;
	}
}
