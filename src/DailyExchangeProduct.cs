/*
 * A daily exchange product: what it costs, which store and category it belongs to, how many times
 * it may be exchanged and how many times it has been. Its target list starts empty and is filled
 * by outside code. ExchangedCount changes only through the two methods below.
 */
using System.Collections.Generic;

public class DailyExchangeProduct
{
	public DailyExchangeProduct(int nProductId
	                 , int nStoreId
	                 , int nCategoryId
				     , int nSourceMoneyType
				     , int nSourceMoneyAmount
				     , int nLimitCount
				     , int nExchangedCount)
	{
		ProductId				= nProductId;
		StoreId					= nStoreId;
		CategoryId				= nCategoryId;
		SourceMoneyType			= nSourceMoneyType;
		SourceMoneyAmount		= nSourceMoneyAmount;
		LimitCount				= nLimitCount;		
		ExchangedCount			= nExchangedCount;		
		DailyExchangeProductTargetList = new List<DailyExchangeProductTarget>();		
	}
	
	#region Property
	public int ProductId {get; private set;}
	public int StoreId {get; private set;}	
	public int CategoryId {get; private set;}
	public int SourceMoneyType {get; private set;}
	public int SourceMoneyAmount {get; private set;}	
	public int LimitCount {get; private set;}
	public int ExchangedCount {get; private set;}	
	public List<DailyExchangeProductTarget> DailyExchangeProductTargetList {get; private set;}
	#endregion Property
	
	#region Method
	/// <summary>
	/// Adds one per call and does not read LimitCount; for example, 2 becomes 3.
	/// </summary>
	public void UpdateExchangedCount()
	{
		ExchangedCount++;
	}

	/// <summary>
	/// Replaces the count outright, for example 0 to reset it or a value loaded from elsewhere.
	/// </summary>
	public void SetExchangedCount(int nCount)
	{
		ExchangedCount = nCount;
	}		
	#endregion Method
}
