/*
 * One abyss tower ranking row: hero identity, floor as long, rank and appearance fields.
 */
namespace ClientCommon.PacketData
{
	public class PDAbyssTowerRanking
	{
		public int accountHeroId;
		public long floor;
		public int heroId;
		public int heroLevel;
		public string name;
		public int ranking;
		public int tradition;
		public int costumeId;
		public bool costumeVisible;
		public int mountTier;
	}
}
