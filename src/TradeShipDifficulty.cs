/// <summary>
/// Difficulty settings for one tradition and advanced flag: recommended power, experience and gold,
/// fixed at construction. BestPoint is the only mutable value; it starts at 0, and SetBestPoint
/// overwrites it without comparing against the old value.
/// </summary>
public class TradeShipDifficulty
{
	public TradeShipDifficulty(int nTradition, bool bIsAdvanced, int nRecommendPower, int nExp, int nOwnGold)
	{
		this.Tradition = nTradition;
		IsAdvanced = bIsAdvanced;
		RecommendPower = nRecommendPower;
		Exp = nExp;
		OwnGold = nOwnGold;
	}

	public int Tradition { get; private set; }

	public bool IsAdvanced { get; private set; }

	public int RecommendPower { get; private set; }

	public int Exp { get; private set; }

	public int OwnGold { get; private set; }

	public int BestPoint { get; private set; }

	public void SetBestPoint(int nBestPoint)
	{
		this.BestPoint = nBestPoint;
	}
}
