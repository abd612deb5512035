/// <summary>
/// Config piece: the enums nested in Config.
/// </summary>
public partial class Config
{
    /// <summary>
    /// 마지막 과제 종류
    /// </summary>
    public enum LastTaskType
    {
        MAINCHAPTER = 1,
        TRADITION = 2,
    }

    /// <summary>
    /// 제작 슬롯에 든 것의 종류
    /// </summary>
    public enum SlotItemType
    {
        Gear = 1,
        Item = 2,
    }

    /// <summary>
    /// 열려 있는 메뉴
    /// </summary>
    public enum MenuState
    {
        None = 0,
        PetCollection,
    }
}
