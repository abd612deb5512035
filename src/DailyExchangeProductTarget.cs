/// <summary>
/// What one exchange product gives: tradition, exp, gold, star essense and heart amounts, linked to
/// its product id.
/// </summary>
public class DailyExchangeProductTarget
{
	public DailyExchangeProductTarget(int nProductId
	                 , int nTradition
				     , int nExp      
				     , int nOwnGold
	                 , int nStarEssense
	                 , int nHeart)
	{
		ProductId               = nProductId;
		Tradition				= nTradition;
		Exp				        = nExp;
		OwnGold					= nOwnGold;
		StarEssense				= nStarEssense;
		Heart					= nHeart;
	}
	
	#region Property
	public int ProductId {get; private set;}
	public int Tradition {get; private set;}
	public int Exp {get; private set;}
	public int OwnGold {get; private set;}	
	public int StarEssense {get; private set;}
	public int Heart {get; private set;}	
	#endregion Property
}
