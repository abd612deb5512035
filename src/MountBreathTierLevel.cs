/*
 * Holds one level of a breath tier and its attribute rows; GetOptionValue reads a single
 * attribute's value from those rows.
 */
using System.Collections.Generic;

/// <summary>
/// 탈것 숨결 티어의 한 단계와 그 속성들
/// </summary>
public class MountBreathTierLevel
{
    public MountBreathTierLevel(int breathId, int tier, int level)
    {
        BreathId = breathId;
        Tier = tier;
        Level = level;
    }

    public int BreathId { get; set; }
    public int Level { get; set; }
    public List<MountBreathTierLevelAttr> MountBreathTierLevelAttrList { get; set; } = new List<MountBreathTierLevelAttr>();
    public int Tier { get; set; }

    public int GetOptionValue(int nAttrId)
    {
        // Find returns the first row whose AttrId matches, so with duplicate ids only the first
        // counts; an id with no row, or an empty list, gives 0, e.g. asking for attr 7 with no
        // rows returns 0.
        MountBreathTierLevelAttr attr = MountBreathTierLevelAttrList.Find(a => a.AttrId == nAttrId);
        return attr == null ? 0 : attr.Value;
    }
}
