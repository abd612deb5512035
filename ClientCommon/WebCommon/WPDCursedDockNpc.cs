/*
 * Npc stat block with a name, level, hp, two defenses, dodge, and a float moveSpeed.
 */
namespace WebCommon
{
	public class WPDCursedDockNpc
	{
		public string name;
		public string nameKey;
		public int level;
		public int maxHp;
		public int physicalDefense;
		public int magicalDefense;
		public int dodge;
		public float moveSpeed;
	}
}
