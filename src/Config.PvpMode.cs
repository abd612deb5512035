/// <summary>
/// Describes one PVP mode. The constructor first stores the passed name and description, then
/// replaces both with texts looked up in Config.instance.Dic by their keys.
/// </summary>
public class PvpMode
{
    public PvpMode(int nPvpModeId, string sName, string sNameKey, string sDescription, string sDescriptionKey)
    {
        PvpModeId = nPvpModeId;
        Name = sName;
        NameKey = sNameKey;

        Name = Config.instance.Dic[NameKey];

        Description = sDescription;
        DescriptionKey = sDescriptionKey;
        Description = Config.instance.Dic[DescriptionKey];
    }

    public int PvpModeId { get; private set; }
    public string Name { get; private set; }
    public string NameKey { get; private set; }
    public string Description { get; private set; }
    public string DescriptionKey { get; private set; }
}
