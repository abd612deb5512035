/*
 * Compact ranker row: id, rank, name, level and int battle power.
 */
namespace ClientCommon.PacketData
{
	public class PDFieldOfHonorRanker
	{
		public int accountHeroId;
		public int ranking;
		public string name;
		public int level;
		public int battlePower;
	}
}
