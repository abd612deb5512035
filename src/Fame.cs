using System.Collections.Generic;

/// <summary>
/// Game model: fame, with the members its users read.
/// </summary>
public class Fame
{
    public Fame(int fameId, int point, string title, string titleKey)
    {
        FameId = fameId;
        Point = point;
        Title = title;
        TitleKey = titleKey;
        Title = Config.instance.Dic[TitleKey];
    }

    public List<BaseBuff> FameBuffList { get; set; } = new List<BaseBuff>();
    public int FameId { get; set; }
    public int Point { get; set; }
    public string Title { get; set; }
    public string TitleKey { get; set; }
}
