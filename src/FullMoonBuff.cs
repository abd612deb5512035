/*
 * Holds one full-moon buff: its id, attribute id and value, color code, and a name and description
 * resolved through Config.instance.Dic when the object is built.
 */
using UnityEngine;

/// <summary>
/// Game model: full moon buff, with the members its users read.
/// </summary>
public class FullMoonBuff
{
    public FullMoonBuff(int buffId, string name, string nameKey, string description, string descriptionKey, string colorCode, int attrId, float value)
    {
        BuffId = buffId;
        Name = name;
        NameKey = nameKey;
        // This overwrites the name just assigned, so the name argument is never kept. Name comes
        // from NameKey, and Config.instance must be ready before construction.
        Name = Config.instance.Dic[NameKey];
        Description = description;
        DescriptionKey = descriptionKey;
        // As with the name, the description argument is replaced by the lookup on DescriptionKey.
        Description = Config.instance.Dic[DescriptionKey];
        ColorCode = colorCode;
        AttrId = attrId;
        Value = value;
    }

    public int AttrId { get; set; }
    public int BuffId { get; set; }
    /// <summary>
    /// Read-only alias of ColorCode, with no storage of its own.
    /// </summary>
    public string Color { get { return ColorCode; } }
    public string ColorCode { get; set; }
    public string Description { get; set; }
    public string DescriptionKey { get; set; }
    public string Name { get; set; }
    public string NameKey { get; set; }
    public float Value { get; set; }
}
