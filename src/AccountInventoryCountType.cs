/// <summary>
/// Item types whose daily use is counted (Config.AddItemTypeUseCount takes an item type): gold bars are item type 20
/// (GameUI.InitStringGoldBar, whose count the VIP level raises). The others keep declaration order.
/// </summary>
public enum AccountInventoryCountType
{
    UseAchievementSeal,
    UseFameSeal,
    UseNormalFPPotion,
    UseNormalStarEssensePocket,
    UseGoldBar = 20,
}
