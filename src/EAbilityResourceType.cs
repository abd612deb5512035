/// <summary>
/// Eability resource type values, as the game code names them.
/// </summary>
public enum EAbilityResourceType
{
    MAX,
    TULIP,
}
