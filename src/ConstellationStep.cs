/*
 * Holds one constellation step: its dia cost, whether it is activated, and the furthest activated
 * (cycle, entry) pair. The next entry to activate and the buff values are worked out from that
 * pair and its cycles. Reset clears the step flag, the progress pair and each entry's activation
 * and fail points.
 */
using System.Collections.Generic;

/// <summary>
/// 별자리 단계: 다이아로 열고, 주기마다 항목을 차례로 활성화한다.
/// </summary>
public class ConstellationStep
{
    public ConstellationStep(int nConstellationId, int step, int requiredDia)
    {
        ConstellationId = nConstellationId;
        Step = step;
        RequiredDia = requiredDia;
    }

    public List<ConstellationCycle> ConstellationCycleList { get; set; } = new List<ConstellationCycle>();
    public int ConstellationId { get; set; }
    public bool IsActivated { get; set; }
    /// <summary>
    /// 활성화한 가장 먼 주기와 그 안의 항목 ID
    /// </summary>
    public int MaxCycle { get; set; }
    public int MaxEntryId { get; set; }
    public int RequiredDia { get; set; }
    public int RequiredUnOwnDia { get { return RequiredDia; } }

    /// <summary>
    /// 활성화하지 않았고 앞 단계가 활성화되어 있으면 열 수 있다.
    /// </summary>
    public bool CanActivate
    {
        get
        {
            if (IsActivated)
                return false;
            // The constellation is looked up in the shared Config list by id, so the step's order
            // depends on that list.
            Constellation constellation = Config.instance.ConstellationList.Find(a => a.ConstellationId == ConstellationId);
            ConstellationStep prev = constellation.GetConstellationStep(Step - 1);
            // Step 1 has no previous step, so it can be opened whenever it is not yet activated.
            return prev == null || prev.IsActivated;
        }
    }
    public int Step { get; set; }

    public void InitMaxCycleEntry(int nCycle, int nEntryId)
    {
        // Keeps the larger pair, comparing cycle first: from (2,3), a call with (2,1) is ignored
        // and (3,1) is stored.
        if (nCycle > MaxCycle || (nCycle == MaxCycle && nEntryId > MaxEntryId))
        {
            MaxCycle = nCycle;
            MaxEntryId = nEntryId;
        }
    }

    public void Reset()
    {
        IsActivated = false;
        MaxCycle = 0;
        MaxEntryId = 0;
        foreach (ConstellationCycle cycle in ConstellationCycleList)
        {
            foreach (ConstellationStepEntry entry in cycle.ConstellationStepEntryList)
            {
                entry.Activated = false;
                entry.CurrentFailPoint = 0;
            }
        }
    }

    public ConstellationCycle GetConstellationCycle(int nCycle)
    {
        return ConstellationCycleList.Find(a => a.Cycle == nCycle);
    }

    public ConstellationStepEntry GetConstellationStepEntry(int nCycle, int nEntryId)
    {
        ConstellationCycle cycle = GetConstellationCycle(nCycle);
        return cycle == null ? null : cycle.ConstellationStepEntryList.Find(a => a.EntryId == nEntryId);
    }

    /// <summary>
    /// 다음에 활성화할 항목: 같은 주기의 다음 항목, 없으면 다음 주기의 첫 항목. 끝까지 갔으면 null.
    /// </summary>
    public ConstellationStepEntry GetNextConstellationStepEntry()
    {
        // MaxCycle 0 means nothing is activated yet, so (0,0) looks up cycle 1, entry 1.
        int nCycle = MaxCycle < 1 ? 1 : MaxCycle;
        ConstellationStepEntry entry = GetConstellationStepEntry(nCycle, MaxEntryId + 1);
        if (entry == null)
            entry = GetConstellationStepEntry(nCycle + 1, 1);
        return entry;
    }

    /// <summary>
    /// 활성화한 항목들의 속성 값 합
    /// </summary>
    public float GetBuffAttrValue(int nAttrId)
    {
        float fValue = 0;
        foreach (ConstellationCycle cycle in ConstellationCycleList)
        {
            foreach (ConstellationStepEntry entry in cycle.ConstellationStepEntryList)
            {
                // Only activated entries count, whatever their cycle, so a reset step contributes
                // 0.
                if (entry.Activated)
                    fValue += entry.GetBuffAttrValue(nAttrId);
            }
        }
        return fValue;
    }

    /// <summary>
    /// 다음 항목을 활성화하면 늘어나는 속성 값
    /// </summary>
    public float GetIncreaseBuffAttrValue(int nAttrId)
    {
        ConstellationStepEntry entry = GetNextConstellationStepEntry();
        return entry == null ? 0 : entry.GetBuffAttrValue(nAttrId);
    }
}
