/// <summary>
/// The making page's product storage checked for a free slot: 1 the first resource's (holy water), 2 the second's
/// (oven stone), the two cases PopupMakingControl.CheckSurplusSlot tells apart.
/// </summary>
public enum PRODUCT_TYPE
{
    HOLYWATER = 1,
    OVENSTONE = 2,
}
