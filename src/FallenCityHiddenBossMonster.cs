/// <summary>
/// Game model: fallen city hidden boss monster, with the members its users read.
/// </summary>
public class FallenCityHiddenBossMonster
{
    public FallenCityHiddenBossMonster(int arrangeId, int monsterId, int requiredMonsterId, int requiredMonsterCount)
    {
        ArrangeId = arrangeId;
        MonsterId = monsterId;
        RequiredMonsterId = requiredMonsterId;
        RequiredMonsterCount = requiredMonsterCount;
    }

    public int ArrangeId { get; set; }
    public int MonsterId { get; set; }
    public int RequiredMonsterCount { get; set; }
    public int RequiredMonsterId { get; set; }
}
