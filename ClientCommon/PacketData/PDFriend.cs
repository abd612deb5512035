/*
 * Friend list entry with hero look, level, location, online flag, an int type and a DateTime
 * registration time.
 */
using System;

namespace ClientCommon.PacketData
{
	public class PDFriend
	{
		public int accountHeroId;
		public int heroId;
		public int faceId;
		public string name;
		public int level;
		public int tradition;
		public int battlePower;
		public int locationId;
		public bool isOnline;
		public int type;
		public DateTime regTime;
	}
}
