/*
 * Plain class with continent and monster character ids, an essence item id and count, a count, a
 * name and a nameKey.
 */
namespace WebCommon
{
	public class WPDAccountHeroMonsterBook
	{
		public int continentId;
		public int monsterCharacterId;
		public int essenceItemId;
		public int essenceCount;
		public int count;
		public string name;
		public string nameKey;
	}
}
