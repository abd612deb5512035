/*
 * Models one monster book entry. It records how many essences have been registered (Count) against
 * how many are needed (EssenceCount), along with its buffs. The essence item is looked up in
 * Config.instance.ItemList by EssenceItemId each time it is read.
 */
using System.Collections.Generic;

/// <summary>
/// Game model: monster book, with the members its users read.
/// </summary>
public class MonsterBook
{
    public MonsterBook(int monsterCharacterId, int continentId, int essenceItemId, int essenceCount, int count, string name, string nameKey)
    {
        MonsterCharacterId = monsterCharacterId;
        ContinentId = continentId;
        EssenceItemId = essenceItemId;
        EssenceCount = essenceCount;
        Count = count;
        Name = name;
        NameKey = nameKey;
        // As in Monster, the name argument is replaced by the text-table entry for NameKey.
        Name = Config.instance.Dic[NameKey];
    }

    /// <summary>
    /// Short form that sets only the character id and the count. EssenceCount stays 0, so IsEnd is
    /// true for any count of 0 or more, and Name stays null.
    /// </summary>
    public MonsterBook(int monsterCharacterId, int count)
    {
        MonsterCharacterId = monsterCharacterId;
        Count = count;
    }

    public int ContinentId { get; set; }
    public int Count { get; set; }
    public int EssenceCount { get; set; }
    public int EssenceItemId { get; set; }
    /// <summary>
    /// Null when no item in ItemList has EssenceItemId.
    /// </summary>
    public Item Item { get { return Config.instance.ItemList.Find(a => a.ItemId == EssenceItemId); } }
    public List<MonsterBookBuff> MonsterBookBuffList { get; set; } = new List<MonsterBookBuff>();
    public int MonsterCharacterId { get; set; }

    /// <summary>
    /// 필요한 정수를 다 등록했다.
    /// </summary>
    public bool IsEnd { get { return Count >= EssenceCount; } }

    public void SetCount(int nCount)
    {
        Count = nCount;
    }
    public string Name { get; set; }
    public string NameKey { get; set; }
}
