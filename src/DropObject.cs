using ClientCommon.PacketData;

/// <summary>
/// 땅에 떨어진 획득물 (장비/아이템/골드). 서버가 보낸 PDDropObject의 값을 그대로 옮겨 둔다.
/// </summary>
public class DropObject
{
    public DropObject(PDDropObject dropObject)
    {
        type = dropObject.type;
        gold = dropObject.gold;
        itemId = dropObject.itemId;
        eq_gearId = dropObject.eq_gearId;
        eq_grade = dropObject.eq_grade;
    }

    public int type { get; set; }
    public int gold { get; set; }
    public int itemId { get; set; }
    public int eq_gearId { get; set; }
    public int eq_grade { get; set; }
}
