/// <summary>
/// Game model: game server group, with the members its users read.
/// </summary>
public class GameServerGroup
{
    /// <summary>
    /// Copies each argument into the property of the same name; LastVirtualGameServerId is not
    /// among them.
    /// </summary>
    public GameServerGroup(int groupId, string name, int regionId, int serviceCode, bool recommendServerAuto, int recommendServerConditionType, bool isAccessRestriction, bool accessAllowed)
    {
        GroupId = groupId;
        Name = name;
        RegionId = regionId;
        ServiceCode = serviceCode;
        RecommendServerAuto = recommendServerAuto;
        RecommendServerConditionType = recommendServerConditionType;
        IsAccessRestriction = isAccessRestriction;
        AccessAllowed = accessAllowed;
    }

    /// <summary>
    /// Stored as given, with no check against IsAccessRestriction; callers read the two flags
    /// together.
    /// </summary>
    public bool AccessAllowed { get; set; }
    public int GroupId { get; set; }
    public bool IsAccessRestriction { get; set; }
    /// <summary>
    /// Not set by the constructor, so it holds 0 until a caller assigns it.
    /// </summary>
    public int LastVirtualGameServerId { get; set; }
    public string Name { get; set; }
    public bool RecommendServerAuto { get; set; }
    public int RecommendServerConditionType { get; set; }
    public int RegionId { get; set; }
    public int ServiceCode { get; set; }
}
