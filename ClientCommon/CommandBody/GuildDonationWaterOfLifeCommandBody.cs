/*
 * Carries one int, count, the same single field as the gold donation command.
 */
namespace ClientCommon.CommandBody
{
	public class GuildDonationWaterOfLifeCommandBody : Body
	{
		public int count;
	}
}
