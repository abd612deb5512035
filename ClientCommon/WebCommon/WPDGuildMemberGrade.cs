/*
 * Guild member grade value with its name and name key.
 */
namespace WebCommon
{
	public class WPDGuildMemberGrade
	{
		public int guildMemberGrade;
		public string name;
		public string nameKey;
	}
}
