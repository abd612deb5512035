/*
 * Tip row with a number, a description and its key, and an image name.
 */
namespace WebCommon
{
	public class WPDGameTip
	{
		public int tipNo;
		public string description;
		public string descriptionKey;
		public string imageName;
	}
}
