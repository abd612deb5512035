/*
 * Round entry tying a monsterCharacterId to an essence item and count, another item and count, an
 * owned flag, and a name key.
 */
namespace WebCommon
{
	public class WPDEssenceExchangeRoundEntry
	{
		public int continentId;
		public int round;
		public int monsterCharacterId;
		public int essenceItemId;
		public int essenceCount;
		public int itemId;
		public int count;
		public bool owned;
		public string nameKey;
	}
}
