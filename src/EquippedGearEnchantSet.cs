using System.Collections.Generic;

/// <summary>
/// Game model: equipped gear enchant set, with the members its users read.
/// </summary>
public class EquippedGearEnchantSet
{
    public EquippedGearEnchantSet(int setId, int enchantLevel, int count)
    {
        SetId = setId;
        EnchantLevel = enchantLevel;
        Count = count;
    }

    public int Count { get; set; }
    public int EnchantLevel { get; set; }
    public List<EquippedGearEnchantSetBuff> EquippedGearEnchantSetBuffList { get; set; } = new List<EquippedGearEnchantSetBuff>();
    public int SetId { get; set; }
}
