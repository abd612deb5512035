/// <summary>
/// Game model: equipped pet, with the members its users read.
/// </summary>
public class EquippedPet
{
    public EquippedPet(int slotId, HeroPet heroPet)
    {
        SlotId = slotId;
        HeroPet = heroPet;
    }

    public HeroPet HeroPet { get; set; }
    public int SlotId { get; set; }
}
