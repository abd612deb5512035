namespace WebCommon
{
	/// <summary>
	/// Pairs the ints chapterId and attrId with a float value.
	/// </summary>
	public class WPDMainChapterBuff
	{
		public int chapterId;
		public int attrId;
		public float value;
	}
}
