/*
 * Carries one int, count, with no range check of its own.
 */
namespace ClientCommon.CommandBody
{
	public class GuildDonationUnOwnGoldCommandBody : Body
	{
		public int count;
	}
}
