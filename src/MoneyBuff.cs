/*
 * Defines a money buff with a localized name, duration, money type and price, plus the attribute
 * entries linked to it by BuffId.
 */
using System.Collections.Generic;

public class MoneyBuff
{
    public MoneyBuff(int nBuffId, string sName, string sNameKey, int nDuration, int nMoneyType, int nPrice)
    {
        BuffId = nBuffId;
        Name = sName;
        NameKey = sNameKey;
        Name = Config.instance.Dic[sNameKey];
        Duration = nDuration;
        MoneyType = nMoneyType;
        Price = nPrice;
        // Typed as BaseBuff, so MoneyBuffAttr entries fit directly; it starts empty and callers
        // fill it.
        MoneyBuffAttrList = new List<BaseBuff>();
    }
    public int BuffId { get; private set; }
    public string Name { get; private set; }
    public string NameKey { get; private set; }
    public int Duration { get; private set; }
    public int MoneyType { get; private set; }
    public int Price { get; private set; }
    public List<BaseBuff> MoneyBuffAttrList { get; private set; }
}

public class MoneyBuffAttr : BaseBuff
{
    /// <summary>
    /// Passes the attribute id and value to BaseBuff with a fixed zero third argument and
    /// EnBuffType.Normal.
    /// </summary>
    public MoneyBuffAttr(int nBuffId, int nAttrId, float fVal) : base(nAttrId, fVal, 0, EnBuffType.Normal)
    {
        BuffId = nBuffId;
    }
    public int BuffId { get; private set; }
}
