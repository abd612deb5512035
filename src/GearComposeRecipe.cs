/// <summary>
/// Holds a tier and its magic powder amount, fixed by the constructor.
/// </summary>
public class GearComposeRecipe
{
    public GearComposeRecipe(int nTier, int nMagicPowder)
    {
        Tier = nTier;
        MagicPowder = nMagicPowder;
    }

    public int Tier { get; private set; }
    public int MagicPowder { get; private set; }
}
