/// <summary>
/// A market listing's type: 1 gear, 2 item, 3 gold, 4 pet (the codes the exchange popup draws its search rows,
/// logs and product popups from).
/// </summary>
public enum SellingType
{
    Gear = 1,
    Item = 2,
    Gold = 3,
    Pet = 4,
}
