/// <summary>
/// The making page's alert codes (its OpenAlert shows 1-3): 1 owned stock needed (as PopupUltimateMakingControl's
/// SetAlertCode), 2 owned stock used on unowned gear (as PopupReinforceControl's).
/// </summary>
public enum Shortages
{
    ShortageOwnResource1 = 1,
    NotEnoughResource = 2,
}
