/// <summary>
/// Killer types: 1 a hero (the death handlers read a killer of type 1 as PDHeroKiller).
/// </summary>
public enum EKiller
{
    Player = 1,
}
