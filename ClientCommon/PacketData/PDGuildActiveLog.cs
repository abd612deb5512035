/*
 * Guild activity log entry; regTime is a string here, and type sits beside damage, donation, grade
 * and gold values.
 */
namespace ClientCommon.PacketData
{
	public class PDGuildActiveLog
	{
		public string accountHeroName;
		public string regTime;
		public int type;
		public int damage;
		public int donationCount;
		public int dungeonId;
		public int newMemberGrade;
		public int oldMemberGrade;
		public int unOwnGold;
		public int waterOfLife;
	}
}
