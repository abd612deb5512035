/*
 * Holds a hero's default look and base stats as passed to the constructor. Name and Description
 * are replaced by localized text from Config.instance.Dic. FaceList starts empty and is filled
 * after construction, and StatHealth reads StatStamina.
 */
using System.Collections.Generic;

/// <summary>
/// Game model: default character, with the members its users read.
/// </summary>
public class DefaultCharacter
{
    public DefaultCharacter(int heroId, string name, string nameKey, string description, string descriptionKey, float attackRange, float hitRange, int statStrength, int statAgility, int statStamina, int statIntelligence, int parentHeroId, float viewScale)
    {
        CharacterId = heroId;
        Name = name;
        NameKey = nameKey;
        // The Dic text for NameKey overwrites the name argument, so that argument is not kept.
        Name = Config.instance.Dic[NameKey];
        Description = description;
        DescriptionKey = descriptionKey;
        // In the same way, the Dic text for DescriptionKey replaces the description argument.
        Description = Config.instance.Dic[DescriptionKey];
        AttackRange = attackRange;
        HitRange = hitRange;
        StatStrength = statStrength;
        StatAgility = statAgility;
        StatStamina = statStamina;
        StatIntelligence = statIntelligence;
        ParentHeroId = parentHeroId;
        ViewScale = viewScale;
    }

    public float AttackRange { get; set; }
    public int CharacterId { get; set; }
    public string Description { get; set; }
    public string DescriptionKey { get; set; }
    /// <summary>
    /// Starts as an empty list, because the constructor adds no faces.
    /// </summary>
    public List<Face> FaceList { get; set; } = new List<Face>();
    public float HitRange { get; set; }
    public string Name { get; set; }
    public string NameKey { get; set; }
    public int ParentHeroId { get; set; }
    public float StatAgility { get; set; }
    /// <summary>
    /// 체력 능력치 (StatStamina)
    /// </summary>
    public float StatHealth { get { return StatStamina; } }
    public float StatIntelligence { get; set; }
    /// <summary>
    /// StatStamina is an int while the other stats are floats. StatHealth returns it widened to
    /// float, so 12 becomes 12.0.
    /// </summary>
    public int StatStamina { get; set; }
    public float StatStrength { get; set; }
    public float ViewScale { get; set; }
}
