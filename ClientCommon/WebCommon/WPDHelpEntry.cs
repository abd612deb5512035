/*
 * Help entry with a type, hero level and main quest requirements, an image, and a title and
 * description with their keys. It also holds display limits on hero level and on main quest id.
 */
namespace WebCommon
{
	public class WPDHelpEntry
	{
		public int entryId;
		public int type;
		public int requiredHeroLevel;
		public int requiredMainQuestId;
		public string imageName;
		public string title;
		public string titleKey;
		public string description;
		public string descriptionKey;
		public int displayLimitHeroLevel;
		public int displayLimitMainQuestId;
	}
}
