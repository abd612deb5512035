/// <summary>
/// Game model: mount, with the members its users read.
/// </summary>
public class Mount
{
    public string OrgName { get; set; }
}
