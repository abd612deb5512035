/// <summary>
/// Game model: pet equipped slot extend recipe, with the members its users read.
/// </summary>
public class PetEquippedSlotExtendRecipe
{
    public PetEquippedSlotExtendRecipe(int slotId, int unOwnDia)
    {
        SlotId = slotId;
        UnOwnDia = unOwnDia;
    }

    public int SlotId { get; set; }
    public int UnOwnDia { get; set; }
}
