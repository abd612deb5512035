/*
 * Best record: who set it, point, damage, difficulty and best play time.
 */
namespace ClientCommon.PacketData
{
	public class PDBestRecord
	{
		public int tradition;
		public string name;
		public int point;
		public int damage;
		public int difficulty;
		public int bestPlayTime;
	}
}
