/*
 * Level ranking row; level is long while heroLevel is int, plus rank and appearance fields.
 */
namespace ClientCommon.PacketData
{
	public class PDLevelRanking
	{
		public int accountHeroId;
		public long level;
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
