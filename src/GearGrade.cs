/*
 * Holds one gear's grade limits and a list of skill-degree steps, and answers which step a given
 * skill degree has reached. Degree lookups share a private backward scan of
 * GearSkillDegreeStepList, which the constructor leaves empty for callers to fill.
 */
using System.Collections.Generic;

public class GearGrade
{
    public GearGrade(int nGearId, int nGrade, int nMaxSkillDegree, int nMaxDurability)
    {
        GearId = nGearId;
        Grade = nGrade;
        MaxSkillDegree = nMaxSkillDegree;
        MaxDurability = nMaxDurability;

        GearSkillDegreeStepList = new List<GearSkillDegreeStep>();
    }

    public int GearId { get; private set; }
    public int Grade { get; private set; }
    public int MaxSkillDegree { get; private set; }
    public int MaxDurability { get; private set; }

    public List<GearSkillDegreeStep> GearSkillDegreeStepList { get; private set; }

    private GearSkillDegreeStep GetGearSkillDegreeStep(int nSkillDegree)
    {
        // Scans from the end and returns the last entry in list order whose RequiredSkillDegree is
        // at most nSkillDegree. With steps requiring 0, 10 and 30, degree 25 skips the 30 step and
        // returns the 10 step.
        for (int i = GearSkillDegreeStepList.Count; i > 0; i--)
        {
            if (GearSkillDegreeStepList[i - 1].RequiredSkillDegree <= nSkillDegree)
            {
                return GearSkillDegreeStepList[i - 1];
            }
        }

        // Reached when the list is empty or every step requires more than nSkillDegree.
        return null;
    }

    public float GetOffenseFactor(int nSkillDegree)
    {
        GearSkillDegreeStep gearSkillDegreeStep = GetGearSkillDegreeStep(nSkillDegree);

        if (gearSkillDegreeStep == null)
        {
            // When no step is reached, the factor is 1.0f.
            return 1.0f;
        }

        return gearSkillDegreeStep.OffenseFactor;
    }

    public int GetSkillDegreeStep(int nSkillDegree)
    {
        GearSkillDegreeStep gearSkillDegreeStep = GetGearSkillDegreeStep(nSkillDegree);

        if (gearSkillDegreeStep == null)
        {
            // When no step is reached, the step number is 0.
            return 0;
        }

        return gearSkillDegreeStep.Step;
    }

    public GearSkillDegreeStep GetGearSkillDegreeStepByStep(int nStep)
    {
        // List.Find returns the first entry with this Step, or null when none matches.
        return GearSkillDegreeStepList.Find(a => (a.Step == nStep));
    }
}
