using System.Collections.Generic;

/// <summary>
/// Game model: equipped gear grade set, with the members its users read.
/// </summary>
public class EquippedGearGradeSet
{
    public EquippedGearGradeSet(int setId, int grade, int count, int blessed)
    {
        SetId = setId;
        Grade = grade;
        Count = count;
        Blessed = blessed != 0;
    }

    public bool Blessed { get; set; }
    public int Count { get; set; }
    public List<EquippedGearGradeSetBuff> EquippedGearGradeSetBuffList { get; set; } = new List<EquippedGearGradeSetBuff>();
    public int Grade { get; set; }
    public int SetId { get; set; }
}
