/// <summary>
/// Game model: equipped hero gear, with the members its users read.
/// </summary>
public class EquippedHeroGear
{
    public EquippedHeroGear()
    {
    }

    public HeroGear HeroGear { get; set; }
    public int SlotId { get; set; }
}
