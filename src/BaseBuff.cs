/// <summary>
/// Base class for stat buffs; EndTime 0 is treated as having no end time set.
/// </summary>
public class BaseBuff
{
    public BaseBuff(int nAttrId, float fValue, float fEndTime = 0, EnBuffType enBuffType = EnBuffType.Normal)
    {
        AttrId = nAttrId;
        Value = fValue;

        // An unknown AttrId does not throw; Name falls back to an empty string.
        Attr attr = Config.instance.AttrList.Find(a=>a.AttrId == nAttrId);
        if (attr != null)
        {
            Name = attr.Name;
        }
        else
        {
            Name = string.Empty;
        }

        EndTime = fEndTime;
        BuffType = enBuffType;
    }

    /// <summary>
    /// 속성 ID(Read Only)
    /// </summary>
    public int AttrId { get; private set; }

    /// <summary>
    /// 스탯 수치(Read Only)
    /// </summary>
    public float Value { get; private set; }

    /// <summary>
    /// 속성명(Read Only)
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// 만료 시간(초 단위)(Read Only)
    /// </summary>
    public float EndTime { get; private set; }

    /// <summary>
    /// 타입 속성(Read Only)
    /// </summary>
    public EnBuffType BuffType { get; private set; }

    /// <summary>
    /// 만료 시간 설정
    /// </summary>
    /// <param name="fEndTime">만료 시간(초 단위)(Read Only)</param>
    public void SetEndTime(float fEndTime)
    {
        // This changes only the expiry and leaves Value as it is.
        EndTime = fEndTime;
    }

    /// <summary>
    /// 값 변경
    /// </summary>
    public void SetValue(float fValue)
    {
        Value = fValue;
    }

    public void SetValue(float fValue, float fEndTime)
    {
        // Value and expiry are updated together.
        Value = fValue;
        EndTime = fEndTime;
    }
}
