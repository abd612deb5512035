/*
 * Tip entry holding three name strings, each stored beside its matching key string.
 */
namespace WebCommon
{
	public class WPDDeadTipHighLevelEntry
	{
		public int entryId;
		public string name;
		public string nameKey;
		public string currentName;
		public string currentNameKey;
		public string recommendName;
		public string recommendNameKey;
	}
}
