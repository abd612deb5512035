/// <summary>
/// Field of honor result values, as the game code names them.
/// </summary>
public enum FieldOfHonorResult
{
    AccountNotInChallengableRange,
}
