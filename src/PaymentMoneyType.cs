/// <summary>
/// Payment money type values, as the game code names them.
/// </summary>
public enum PaymentMoneyType
{
    Dia,
    Gold,
    Heart,
    MagicPowder,
}
