/// <summary>
/// Read-only record of one slot extension: slot number, UnOwnDia cost and required time.
/// </summary>
public class InventorySlotExtendRecipe
{
    public InventorySlotExtendRecipe(int nSlotNo, int nUnOwnDia, int nRequiredTime)
    {
        SlotNo = nSlotNo;
        UnOwnDia = nUnOwnDia;
        RequiredTime = nRequiredTime;
    }

    public int SlotNo { get; private set; }

    public int UnOwnDia { get; private set; }

    public int RequiredTime { get; private set; }
}
