/// <summary>
/// A buff tagged with a VIP level; the base receives the attribute id, the value, 0f and
/// EnBuffType.Normal.
/// </summary>
public class VipLevelBuff : BaseBuff
{
	public VipLevelBuff(int nVipLevel, int nAttrId, float fValue)
		: base(nAttrId, fValue, 0f, EnBuffType.Normal)
	{
		VipLevel = nVipLevel;
	}

	public int VipLevel { get; private set; }
}
