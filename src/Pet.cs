/*
 * Describes a pet: the hero and hero level it needs, whether it can be ridden, its view scales,
 * and per-level stats in PetLevelList. Its phase is looked up in Config by PhaseId.
 */
using System.Collections.Generic;

/// <summary>
/// Game model: pet, with the members its users read.
/// </summary>
public class Pet
{
    public Pet(int petId, string name, string nameKey, int phaseId, int heroId, int requiredHeroLevel, bool ridable, float viewScale, float advanceViewScale)
    {
        PetId = petId;
        Name = name;
        NameKey = nameKey;
        // Overwrites the name argument with the entry for NameKey, so the passed name is dropped.
        Name = Config.instance.Dic[NameKey];
        PhaseId = phaseId;
        HeroId = heroId;
        RequiredHeroLevel = requiredHeroLevel;
        Ridable = ridable;
        ViewScale = viewScale;
        AdvanceViewScale = advanceViewScale;
    }

    public float AdvanceViewScale { get; set; }
    public int HeroId { get; set; }
    public string Name { get; set; }
    public string NameKey { get; set; }
    public int PetId { get; set; }
    public List<PetLevel> PetLevelList { get; set; } = new List<PetLevel>();
    /// <summary>
    /// Searches Config.instance.PetPhaseList on every read and returns null if no phase has this
    /// PhaseId.
    /// </summary>
    public PetPhase PetPhase { get { return Config.instance.PetPhaseList.Find(a => a.PhaseId == PhaseId); } }
    public int PhaseId { get; set; }
    public int RequiredHeroLevel { get; set; }
    public bool Ridable { get; set; }
    /// <summary>
    /// Not set by the constructor, so it stays null until something assigns it.
    /// </summary>
    public string TypeName { get; set; }
    public float ViewScale { get; set; }
}
