/// <summary>
/// 클라이언트 쪽 마지막 처리 결과 (Config.LastestReturnValue): 스토어 결제 결과와 인벤토리 부족
/// </summary>
public enum ReturnValue
{
    None = 0,
    Error_InventoryIsFull,
    Purchase_Complete,
    Purchase_Cancel,
    Purchase_Fail,
}
