/// <summary>
/// Game model: game server region, with the members its users read.
/// </summary>
public class GameServerRegion
{
    public GameServerRegion(int regionId, string name)
    {
        RegionId = regionId;
        Name = name;
    }

    public string Name { get; set; }
    public int RegionId { get; set; }
}
