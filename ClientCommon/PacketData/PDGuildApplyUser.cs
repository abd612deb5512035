/*
 * Guild applicant: hero id, look, level, tradition and name.
 */
namespace ClientCommon.PacketData
{
	public class PDGuildApplyUser
	{
		public int accountHeroId;
		public int heroId;
		public int level;
		public int tradition;
		public string name;
	}
}
