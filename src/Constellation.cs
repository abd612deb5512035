using System.Collections.Generic;

/// <summary>
/// 별자리: 단계(Step) > 주기(Cycle) > 항목(Entry) 순으로 활성화한다.
/// </summary>
public class Constellation
{
    public Constellation(int constellationId, string name, string nameKey, int requiredHeroLevel, int arg, int arg2)
    {
        ConstellationId = constellationId;
        Name = name;
        NameKey = nameKey;
        Name = Config.instance.Dic[NameKey];
        RequiredHeroLevel = requiredHeroLevel;
    }

    public int ConstellationId { get; set; }
    public List<ConstellationStep> ConstellationStepList { get; set; } = new List<ConstellationStep>();
    public string Name { get; set; }
    public string NameKey { get; set; }
    public int RequiredHeroLevel { get; set; }

    public ConstellationStep GetConstellationStep(int nStep)
    {
        return ConstellationStepList.Find(a => a.Step == nStep);
    }

    /// <summary>
    /// 아직 활성화하지 않은 첫 단계. 모두 활성화했으면 null.
    /// </summary>
    public ConstellationStep GetNextStep()
    {
        return ConstellationStepList.Find(a => !a.IsActivated);
    }

    /// <summary>
    /// 모든 단계와 항목을 활성화 전 상태로 되돌린다.
    /// </summary>
    public void Reset()
    {
        foreach (ConstellationStep step in ConstellationStepList)
            step.Reset();
    }
}
