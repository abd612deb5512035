/*
 * Plain class that pairs tradition with point, the same shape as the ankou tomb record.
 */
namespace WebCommon
{
	public class WPDAHTradeShipDifficulty
	{
		public int tradition;
		public int point;
	}
}
