/*
 * Describes one mount tier: the exp and material items that an enchant level-up and an evolution
 * tier-up need, the stats of each level in MountTierLevelList, and whether free flight is on.
 * GetUsableContents compares the tier number with each content's RequiredMountTier in Config. It
 * returns a map from content name to whether this tier can enter that content.
 */
using System.Collections.Generic;

/// <summary>
/// 탈것 티어: 강화/진화 비용, 단계별 능력치, 자유 비행 여부
/// </summary>
public class MountTier
{
    public MountTier(int tier, string name, string nameKey, int enchantLevelUpRequiredExp, int enchantMaterialItemId, int enchantMaterialItemCount, int enchantExp, int enchantJackpotExp, int evolutionTierUpRequiredExp, int evolutionMaterialItemId, int evolutionMaterialItemCount, int evolutionExp, bool freeFlyEnabled)
    {
        Tier = tier;
        Name = name;
        NameKey = nameKey;
        // Replaces the name argument with the text stored in Config.instance.Dic under NameKey, so
        // it must run after NameKey is set; the name passed in is never kept.
        Name = Config.instance.Dic[NameKey];
        EnchantLevelUpRequiredExp = enchantLevelUpRequiredExp;
        EnchantMaterialItemId = enchantMaterialItemId;
        EnchantMaterialItemCount = enchantMaterialItemCount;
        EnchantExp = enchantExp;
        EnchantJackpotExp = enchantJackpotExp;
        EvolutionTierUpRequiredExp = evolutionTierUpRequiredExp;
        EvolutionMaterialItemId = evolutionMaterialItemId;
        EvolutionMaterialItemCount = evolutionMaterialItemCount;
        EvolutionExp = evolutionExp;
        FreeFlyEnabled = freeFlyEnabled;
    }

    public int EnchantExp { get; set; }
    public int EnchantJackpotExp { get; set; }
    public int EnchantLevelUpRequiredExp { get; set; }
    public int EnchantMaterialItemCount { get; set; }
    public int EnchantMaterialItemId { get; set; }
    public int EvolutionExp { get; set; }
    public int EvolutionMaterialItemCount { get; set; }
    public int EvolutionMaterialItemId { get; set; }
    public int EvolutionTierUpRequiredExp { get; set; }
    public bool FreeFlyEnabled { get; set; }
    public List<MountTierLevel> MountTierLevelList { get; set; } = new List<MountTierLevel>();
    public string Name { get; set; }
    public string NameKey { get; set; }
    public int Tier { get; set; }

    /// <summary>
    /// 이 티어로 갈 수 있는 콘텐츠 (이름 -> 사용 가능). 이름은 아이콘 ico_contents_이름에 쓰인다.
    /// </summary>
    public Dictionary<string, bool> GetUsableContents()
    {
        Config config = Config.instance;
        // A new dictionary is built on every call, and Add would throw on a repeated key, so each
        // content name appears exactly once.
        Dictionary<string, bool> contents = new Dictionary<string, bool>();
        // Fly does not depend on Config; it copies this tier's own FreeFlyEnabled flag.
        contents.Add("Fly", FreeFlyEnabled);
        // A content whose config entry is null counts as unusable. Otherwise the tier must be at
        // least the required tier, e.g. tier 3 against a requirement of 3 gives true and against 4
        // gives false.
        contents.Add("TradeShip", config.TradeShip != null && Tier >= config.TradeShip.RequiredMountTier);
        contents.Add("CursedDock", config.CursedDock != null && Tier >= config.CursedDock.RequiredMountTier);
        contents.Add("BossAnnihilation", config.BossAnnihilation != null && Tier >= config.BossAnnihilation.RequiredMountTier);
        contents.Add("Arena", config.Arena != null && Tier >= config.Arena.RequiredMountTier);
        contents.Add("TeamBattlefield", config.TeamBattlefield != null && Tier >= config.TeamBattlefield.RequiredMountTier);
        // The key is TournamentArena, but the requirement is read from the TournamentArenaTrial
        // entry.
        contents.Add("TournamentArena", config.TournamentArenaTrial != null && Tier >= config.TournamentArenaTrial.RequiredMountTier);
        return contents;
    }
}
