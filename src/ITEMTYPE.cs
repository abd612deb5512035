/// <summary>
/// The making page's list index: 4 the shining orichalcum recipe (PopupMakingControl.FindItem: "4 is the orichalcum
/// recipe").
/// </summary>
public enum ITEMTYPE
{
    SHININGORIC = 4,
}
