/// <summary>
/// A single-method contract, BattlefieldBattleStart, that takes no arguments and returns nothing.
/// </summary>
public interface iBattleFieldBattleStart
{
    void BattlefieldBattleStart();
}
