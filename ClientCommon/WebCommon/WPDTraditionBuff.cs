namespace WebCommon
{
	/// <summary>
	/// Holds the ints tradition, heroId and attrId with a float value.
	/// </summary>
	public class WPDTraditionBuff
	{
		public int tradition;
		public int heroId;
		public int attrId;
		public float value;
	}
}
