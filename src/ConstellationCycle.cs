/*
 * Holds one cycle of a constellation step, keyed by constellation ID, step and cycle, with its
 * entries and the cycle-completion buffs summed per attribute.
 */
using System.Collections.Generic;

/// <summary>
/// 별자리 단계의 한 주기: 항목들과 주기 완료 보너스
/// </summary>
public class ConstellationCycle
{
    public ConstellationCycle(int nConstellationId, int nStep, int nCycle)
    {
        ConstellationId = nConstellationId;
        Step = nStep;
        Cycle = nCycle;
    }

    public List<ConstellationCycleBuff> ConstellationCycleBuffList { get; set; } = new List<ConstellationCycleBuff>();
    public int ConstellationId { get; set; }
    public List<ConstellationStepEntry> ConstellationStepEntryList { get; set; } = new List<ConstellationStepEntry>();
    public int Cycle { get; set; }
    public int Step { get; set; }

    /// <summary>
    /// 주기 완료 보너스의 속성 값
    /// </summary>
    public float GetCycleBuffAttrValue(int nAttrId)
    {
        // Adds every buff for the attribute, so duplicates stack and an attribute with no buff
        // gives 0; buffs of 10 and 5 for one attribute return 15.
        float fValue = 0;
        foreach (ConstellationCycleBuff buff in ConstellationCycleBuffList)
        {
            if (buff.AttrId == nAttrId)
                fValue += buff.Value;
        }
        return fValue;
    }
}
