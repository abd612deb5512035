/*
 * Holds one tier of a breath: the item id and count needed to enchant and to evolve at that tier,
 * and the levels of that tier in MountBreathTierLevelList. The list starts empty and is filled by
 * callers after construction.
 */
using System.Collections.Generic;

/// <summary>
/// Game model: mount breath tier, with the members its users read.
/// </summary>
public class MountBreathTier
{
    public MountBreathTier(int breathId, int tier, int enchantItemId, int enchantItemCount, int evolutionItemId, int evolutionItemCount)
    {
        BreathId = breathId;
        Tier = tier;
        EnchantItemId = enchantItemId;
        EnchantItemCount = enchantItemCount;
        EvolutionItemId = evolutionItemId;
        EvolutionItemCount = evolutionItemCount;
    }

    public int BreathId { get; set; }
    public int EnchantItemCount { get; set; }
    public int EnchantItemId { get; set; }
    public int EvolutionItemCount { get; set; }
    public int EvolutionItemId { get; set; }
    /// <summary>
    /// Initialised here so a tier with no levels gives an empty list rather than null.
    /// </summary>
    public List<MountBreathTierLevel> MountBreathTierLevelList { get; set; } = new List<MountBreathTierLevel>();
    public int Tier { get; set; }
}
