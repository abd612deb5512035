/*
 * Plain class with an achieve master id, a name and a nameKey.
 */
namespace WebCommon
{
	public class WPDAchieveMaster
	{
		public int achieveMasterId;
		public string name;
		public string nameKey;
	}
}
