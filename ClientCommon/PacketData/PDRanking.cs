/*
 * Ranking row with account hero id, damage, name and rank position.
 */
namespace ClientCommon.PacketData
{
	public class PDRanking
	{
		public int accountHeroId;
		public int damage;
		public string name;
		public int ranking;
	}
}
