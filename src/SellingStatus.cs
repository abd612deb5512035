/// <summary>
/// A market listing's status: 2 sold (the exchange popup's notice mark takes status 2 as sold). Waiting keeps its
/// declaration-order value.
/// </summary>
public enum SellingStatus
{
    Wating = 1,
    Sold = 2,
}
