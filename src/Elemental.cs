/// <summary>
/// 속성(원소) 종류와 이름
/// </summary>
public class Elemental
{
    public Elemental(int elemental, string name, string nameKey)
    {
        ElementalId = elemental;
        Name = name;
        NameKey = nameKey;
        // The Dic text under NameKey replaces the name argument, so Name always holds the
        // looked-up text.
        Name = Config.instance.Dic[NameKey];
    }

    public int ElementalId { get; set; }
    public string Name { get; set; }
    public string NameKey { get; set; }
}
