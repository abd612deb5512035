/*
 * Face row for a heroId, with a faceId, a name and its key.
 */
namespace WebCommon
{
	public class WPDFace
	{
		public int heroId;
		public int faceId;
		public string name;
		public string nameKey;
	}
}
