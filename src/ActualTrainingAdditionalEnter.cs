/// <summary>
/// The diamond cost of the Turn-th additional training entry.
/// </summary>
public class ActualTrainingAdditionalEnter
{
    public ActualTrainingAdditionalEnter(int nTurn, int nUnOwnDia)
    {
        Turn = nTurn;
        UnOwnDia = nUnOwnDia;
    }

    /// <summary>
    /// 추가 진입에 필요한 횟수 번째(Read Only)
    /// </summary>
    public int Turn { get; private set; }

    /// <summary>
    /// 추가 진입하는데 필요한 다이아 개수(Read Only)
    /// </summary>
    public int UnOwnDia { get; private set; }
}
