/// <summary>
/// 슬롯에 든 것의 종류
/// </summary>
public enum SlotItemType
{
    Equipment = 1,
    Item = 2,
}
