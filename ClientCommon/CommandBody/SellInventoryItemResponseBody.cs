/*
 * Returns the player's gold after the sale as one int.
 */
namespace ClientCommon.CommandBody
{
	public class SellInventoryItemResponseBody : Body
	{
		public int ownGold;
	}
}
