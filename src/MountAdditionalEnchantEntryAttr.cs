/// <summary>
/// Game model: mount additional enchant entry attr, with the members its users read.
/// </summary>
public class MountAdditionalEnchantEntryAttr
{
    public MountAdditionalEnchantEntryAttr(int enchantId, int entryId, int attrId, int value)
    {
        EnchantId = enchantId;
        EntryId = entryId;
        AttrId = attrId;
        Value = value;
    }

    public int AttrId { get; set; }
    public string AttrName { get { return Config.instance.GetAttrName(AttrId); } }
    public int EnchantId { get; set; }
    public int EntryId { get; set; }
    public int Value { get; set; }
}
