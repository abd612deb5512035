/*
 * One step of a mount additional enchant: its gold cost, its item cost and a list of attribute
 * bonuses. GetOptionValue reads the bonus for a single attribute from that list.
 */
using System.Collections.Generic;

/// <summary>
/// 탈것 추가 강화의 한 항목: 비용과 속성들
/// </summary>
public class MountAdditionalEnchantEntry
{
    public MountAdditionalEnchantEntry(int enchantId, int entryId, int requiredGold, int enchantItemId, int enchantItemCount)
    {
        EnchantId = enchantId;
        EntryId = entryId;
        RequiredGold = requiredGold;
        EnchantItemId = enchantItemId;
        EnchantItemCount = enchantItemCount;
    }

    public int EnchantId { get; set; }
    public int EnchantItemCount { get; set; }
    public int EnchantItemId { get; set; }
    public int EntryId { get; set; }
    public List<MountAdditionalEnchantEntryAttr> MountAdditionalEnchantEntryAttrList { get; set; } = new List<MountAdditionalEnchantEntryAttr>();
    public int RequiredGold { get; set; }

    public int GetOptionValue(int nAttrId)
    {
        // The first matching attribute wins. An attribute that is not in the list yields 0, so
        // callers can add the values without checking for null.
        MountAdditionalEnchantEntryAttr attr = MountAdditionalEnchantEntryAttrList.Find(a => a.AttrId == nAttrId);
        return attr == null ? 0 : attr.Value;
    }
}
