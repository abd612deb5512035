/*
 * Fame row with a point value, a title and its key.
 */
namespace WebCommon
{
	public class WPDFame
	{
		public int fameId;
		public int point;
		public string title;
		public string titleKey;
	}
}
