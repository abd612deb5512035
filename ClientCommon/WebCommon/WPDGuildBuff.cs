/*
 * Guild buff with names, a consumeGuildPoint cost and an isGuildLevel flag.
 */
namespace WebCommon
{
	public class WPDGuildBuff
	{
		public int buffId;
		public string name;
		public string nameKey;
		public int consumeGuildPoint;
		public bool isGuildLevel;
	}
}
