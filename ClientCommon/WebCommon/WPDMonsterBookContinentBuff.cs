namespace WebCommon
{
	/// <summary>
	/// Pairs the ints continentId and attrId with a float value.
	/// </summary>
	public class WPDMonsterBookContinentBuff
	{
		public int continentId;
		public int attrId;
		public float value;
	}
}
