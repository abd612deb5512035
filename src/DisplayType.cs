/// <summary>
/// The ranking popup's tabs, the index of their toggles (Toggle0 battle power, as EntryAction's comment says;
/// Toggle3 the field of honor, DirectGoFieldOfHonorRanking), the others in the order the popup lists them.
/// The pet popup's tabs are its own nested DisplayType.
/// </summary>
public enum DisplayType
{
    BattlePower = 0,
    Level = 1,
    Gold = 2,
    FieldOfHonor = 3,
    AbyssTower = 4,
}
