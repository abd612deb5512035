/// <summary>
/// Holds a resurrection count together with RevivalStone and UnOwnDia amounts for the final. All
/// three are settable.
/// </summary>
public class TournamentArenaFinalResurrection
{
	public TournamentArenaFinalResurrection(int resurrectionCount, int revivalStone, int unOwnDia)
    {
        ResurrectionCount = resurrectionCount;
        RevivalStone = revivalStone;
        UnOwnDia = unOwnDia;
    }

    public int ResurrectionCount { get; set; }
    public int RevivalStone { get; set; }
    public int UnOwnDia { get; set; }
}
