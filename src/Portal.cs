/// <summary>
/// Game model: portal, with the members its users read.
/// </summary>
public class Portal
{
    /// <summary>
    /// The name argument is stored and then replaced by the text table entry for NameKey, so after
    /// construction Name holds that looked-up text.
    /// </summary>
    public Portal(int portalId, string name, string nameKey, int continentId, float startXPosition, float startYPosition, float startZPosition, int linkedPortalId)
    {
        PotalId = portalId;
        Name = name;
        NameKey = nameKey;
        Name = Config.instance.Dic[NameKey];
        ContinentId = continentId;
        StartXPosition = startXPosition;
        StartYPosition = startYPosition;
        StartZPosition = startZPosition;
        LinkedPotalId = linkedPortalId;
    }

    public int ContinentId { get; set; }
    public int LinkedPotalId { get; set; }
    public string Name { get; set; }
    public string NameKey { get; set; }
    /// <summary>
    /// Holds the portalId argument, while LinkedPotalId holds the linkedPortalId argument.
    /// </summary>
    public int PotalId { get; set; }
    public float StartXPosition { get; set; }
    public float StartYPosition { get; set; }
    public float StartZPosition { get; set; }
}
