/// <summary>
/// Location record whose display name comes from Config.instance.Dic at construction, so the key
/// must be present then; MoneyBuffEnabled is fixed per location.
/// </summary>
public class Location
{
    public Location(int nLocationId, string sName, string sNameKey, bool bMoneyBuffEnabled)
    {
        LocationId = nLocationId;
        NameKey = sNameKey;
        Name = Config.instance.Dic[sNameKey];
        MoneyBuffEnabled = bMoneyBuffEnabled;
    }
    public int LocationId { get; private set; }
    public string Name { get; private set; }
    public string NameKey { get; private set; }
    public bool MoneyBuffEnabled { get; private set; }
}
