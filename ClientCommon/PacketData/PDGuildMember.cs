using System;

namespace ClientCommon.PacketData
{
	/// <summary>
	/// Guild member row with grade, battle power and a DateTime logout time.
	/// </summary>
	public class PDGuildMember
	{
		public int accountHeroId;
		public int battlePower;
		public int heroId;
		public int level;
		public int tradition;
		public int guildMemberGrade;
		public string name;
		public DateTime logoutTime;
	}
}
