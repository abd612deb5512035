/// <summary>
/// Holds one gear entry for a hero: gear id at a tier with its grade and enchant level, set once
/// and read-only afterward.
/// </summary>
public class HeroSetGear
{
    public HeroSetGear(int nHeroId, int nTier, int nGearId, int nGrade, int nEnchantLevel)
    {
        HeroId = nHeroId;
        Tier = nTier;
        GearId = nGearId;
        Grade = nGrade;
        EnchantLevel = nEnchantLevel;
    }

    public int HeroId { get; private set; }

    public int Tier { get; private set; }

    public int GearId { get; private set; }

    public int Grade { get; private set; }

    public int EnchantLevel { get; private set; }
}
