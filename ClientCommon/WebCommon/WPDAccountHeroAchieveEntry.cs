/*
 * Plain class for one achieve entry: ids, a title and a description each with a Key string, count,
 * ownDia, achievePoint, a completed flag, type and value.
 */
namespace WebCommon
{
	public class WPDAccountHeroAchieveEntry
	{
		public int achieveMasterId;
		public int achieveEntryId;
		public string title;
		public string titleKey;
		public string description;
		public string descriptionKey;
		public int count;
		public int ownDia;
		public int achievePoint;
		public bool completed;
		public int type;
		public int value;
	}
}
