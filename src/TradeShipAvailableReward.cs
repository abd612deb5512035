/// <summary>
/// An immutable reward entry, keyed by tradition and an advanced flag, that pairs a reward number
/// with an item id fixed at construction.
/// </summary>
public class TradeShipAvailableReward
{
	public TradeShipAvailableReward(int nTradition, int nRewardNo, int nItemId, bool bIsAdvanced)
	{
		this.Tradition = nTradition;
		RewardNo = nRewardNo;
		ItemId = nItemId;
		IsAdvanced = bIsAdvanced;
	}

	public int Tradition { get; private set; }

	public int RewardNo { get; private set; }

	public int ItemId { get; private set; }

	public bool IsAdvanced { get; private set; }
}
