/// <summary>
/// Game model: pet inventory slot, with the members its users read.
/// </summary>
public class PetInventorySlot
{
    public PetInventorySlot(int slotNo, HeroPet heroPet)
    {
        SlotNo = slotNo;
        HeroPet = heroPet;
    }

    public HeroPet HeroPet { get; set; }
    public int SlotNo { get; set; }
}
