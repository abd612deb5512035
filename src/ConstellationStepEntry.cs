/*
 * Holds one constellation entry's costs, success rate, fail point and attribute buffs, keyed by
 * constellation, step, cycle and entry ID; the constructor does not set Activated or
 * CurrentFailPoint, so they start at false and 0.
 */
using System.Collections.Generic;

/// <summary>
/// 별자리 항목: 별의 정수와 골드로 확률 활성화하고, 실패하면 실패 포인트가 쌓인다.
/// </summary>
public class ConstellationStepEntry
{
    public ConstellationStepEntry(int nConstellationId, int nStep, int nCycle, int entryId, int starEssense, int requiredGold, int successRate, bool arg, int failPoint)
    {
        ConstellationId = nConstellationId;
        Step = nStep;
        Cycle = nCycle;
        EntryId = entryId;
        StarEssense = starEssense;
        RequiredGold = requiredGold;
        SuccessRate = successRate;
        FailPoint = failPoint;
    }

    public bool Activated { get; set; }
    public int ConstellationId { get; set; }
    public List<ConstellationStepEntryBuff> ConstellationStepEntryBuffList { get; set; } = new List<ConstellationStepEntryBuff>();
    /// <summary>
    /// CurrentFailPoint is kept apart from FailPoint, which the constructor fills from its
    /// failPoint argument.
    /// </summary>
    public int CurrentFailPoint { get; set; }
    public int Cycle { get; set; }
    public int EntryId { get; set; }
    public int FailPoint { get; set; }
    public int RequiredGold { get; set; }
    public int StarEssense { get; set; }
    public int Step { get; set; }
    public float SuccessRate { get; set; }

    public float GetBuffAttrValue(int nAttrId)
    {
        // Sums every buff matching the attribute, so repeated buffs stack and an attribute with
        // none yields 0.
        float fValue = 0;
        foreach (ConstellationStepEntryBuff buff in ConstellationStepEntryBuffList)
        {
            if (buff.AttrId == nAttrId)
                fValue += buff.Value;
        }
        return fValue;
    }
}
