/*
 * Socket number and itemId on a gear given by a string id.
 */
namespace WebCommon
{
	public class WPDEquippedGearSocket
	{
		public string accountHeroGearId;
		public int socketNo;
		public int itemId;
	}
}
