/// <summary>
/// 거래소 화면의 표시 영역 번호 (0 = 상품 목록)
/// </summary>
public enum Display
{
    Inventory = 1,
    Report = 2,
}
