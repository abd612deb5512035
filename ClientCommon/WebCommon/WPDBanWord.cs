/*
 * Plain class that pairs an integer type with a word string.
 */
namespace WebCommon
{
	public class WPDBanWord
	{
		public int type;
		public string word;
	}
}
