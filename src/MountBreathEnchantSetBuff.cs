/// <summary>
/// Game model: mount breath enchant set buff, with the members its users read.
/// </summary>
public class MountBreathEnchantSetBuff
{
    public MountBreathEnchantSetBuff(int mountBreathEnchantSetId, int attrId, int value)
    {
        MountBreathEnchantSetId = mountBreathEnchantSetId;
        AttrId = attrId;
        Value = value;
    }

    public int AttrId { get; set; }
    public int MountBreathEnchantSetId { get; set; }
    public float Value { get; set; }
}
