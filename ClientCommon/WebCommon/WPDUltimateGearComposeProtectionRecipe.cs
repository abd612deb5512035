/*
 * Gear-compose protection row pairing a failRate with a protection item id and count.
 */
namespace WebCommon
{
	public class WPDUltimateGearComposeProtectionRecipe
	{
		public int failRate;
		public int protectionItemId;
		public int protectionItemCount;
	}
}
