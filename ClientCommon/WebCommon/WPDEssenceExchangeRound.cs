/*
 * Per-continent round with a requiredGold amount and an exp amount.
 */
namespace WebCommon
{
	public class WPDEssenceExchangeRound
	{
		public int continentId;
		public int round;
		public int requiredGold;
		public int exp;
	}
}
