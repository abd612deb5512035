/// <summary>
/// Describes a linked place by id, continent, location and 3D position. Name is first set from
/// sName and then replaced by the Config.instance.Dic text for sNameKey, so the dictionary text is
/// what remains. That key must exist in the dictionary when the object is built.
/// </summary>
public class LinkPlace
{
    public LinkPlace(int nPlaceId, string sName, string sNameKey, int nContinentId, float fXPosition, float fYPosition, float fZPosition, int nLocationId)
    {
        PlaceId = nPlaceId;
        Name = sName;
        NameKey = sNameKey;
        Name = Config.instance.Dic[sNameKey];
        ContinentId = nContinentId;
        XPosition = fXPosition;
        YPosition = fYPosition;
        ZPosition = fZPosition;
        LocationId = nLocationId;
    }
    public int PlaceId { get; private set; }
    public string Name { get; private set; }
    public string NameKey { get; private set; }
    public int ContinentId { get; private set; }
    public float XPosition { get; private set; }
    public float YPosition { get; private set; }
    public float ZPosition { get; private set; }   
    public int LocationId { get; private set; }
}
