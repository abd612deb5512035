/// <summary>
/// Account inventory count type values, as the game code names them.
/// </summary>
public enum AccountInventoryCountType
{
    UseAchievementSeal,
    UseFameSeal,
    UseGoldBar,
    UseNormalFPPotion,
    UseNormalStarEssensePocket,
}
