namespace WebCommon
{
	/// <summary>
	/// Pairs an int ranking with a float cashbackRate.
	/// </summary>
	public class WPDSuperCashbackEventRanking
	{
		public int ranking;
		public float cashbackRate;
	}
}
