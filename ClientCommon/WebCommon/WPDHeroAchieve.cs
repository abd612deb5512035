/*
 * Achievement for a hero, with a title, its key and a point value.
 */
namespace WebCommon
{
	public class WPDHeroAchieve
	{
		public int heroId;
		public int achieveId;
		public string title;
		public string titleKey;
		public int point;
	}
}
