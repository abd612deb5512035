/// <summary>
/// 보상 항목의 type (장비 1 / 아이템 2, 드롭·슬롯 종류와 같은 번호). 보상 화면의 보상 구분은 PopupRewardControl.RewardType.
/// </summary>
public enum RewardType
{
    NONE = 0,
    EQUIPMENT = 1,
    ITEM = 2,
}
