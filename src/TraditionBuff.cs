/// <summary>
/// An immutable attribute buff for one hero and tradition. The constructor also copies the
/// attribute's display name from the matching entry in the global config's attribute list.
/// </summary>
public class TraditionBuff
{
	public TraditionBuff(int nHeroId, int nTradition, int nAttrId, float fValue)
	{
		HeroId = nHeroId;
		this.Tradition = nTradition;
		AttrId = nAttrId;
		Value = fValue;
		Name = Config.instance.AttrList.Find(a => a.AttrId == AttrId).Name;
	}

	public int HeroId { get; private set; }

	public int Tradition { get; private set; }

	public int AttrId { get; private set; }

	public float Value { get; private set; }

	public string Name { get; private set; }
}
