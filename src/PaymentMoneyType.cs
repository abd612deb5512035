/// <summary>
/// Payment currency codes, as the exchange popup's price section draws them (0 magic powder, 1 diamond, 2 gold,
/// 3 heart) and its search rows ("payment type 1 is diamond and 2 is gold").
/// </summary>
public enum PaymentMoneyType
{
    MagicPowder = 0,
    Dia = 1,
    Gold = 2,
    Heart = 3,
}
