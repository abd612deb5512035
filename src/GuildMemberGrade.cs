/// <summary>
/// Holds a member grade number and its localized name. Authority maps the grade to a localized
/// description.
/// </summary>
public class GuildMemberGrade
{
    public GuildMemberGrade(int nMemberGrade, string sName, string sNameKey)
    {
        MemberGrade = nMemberGrade;
        Name = sName;
        NameKey = sNameKey;
        // The passed-in name is overwritten by the lookup of NameKey.
        Name = Config.instance.Dic[NameKey];
    }

    public int MemberGrade { get; private set; }
    public string Name { get; private set; }
    public string NameKey { get; private set; }

    public string Authority
    {
        get
        {
            // Grades 1 and 2 have their own keys, while grade 3 and any other value share one key.
            switch(MemberGrade)
            {
                case 1:
                    return Config.instance.Dic["A27_TXT_092"];
                case 2:
                    return Config.instance.Dic["A27_TXT_090"];
                case 3:
                    return Config.instance.Dic["A27_TXT_089"];
                default:
                    return Config.instance.Dic["A27_TXT_089"];
            }
        }
    }
}
