/*
 * Places a monster character in a continent at separate x, y and z floats, with its display name,
 * level and type.
 */
namespace WebCommon
{
	public class WPDContinentMonsterPosition
	{
		public int continentId;
		public int monsterCharacterId;
		public float xPosition;
		public float yPosition;
		public float zPosition;
		public string name;
		public string nameKey;
		public int level;
		public int type;
	}
}
