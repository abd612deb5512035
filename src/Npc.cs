/// <summary>
/// Game model: npc, with the members its users read.
/// </summary>
public class Npc
{
    public Npc(int npcId, string name, string nameKey, string description, string descriptionKey, int nContinentId, float xPosition, float yPosition, float zPosition, float yRotation)
    {
        NpcId = npcId;
        Name = name;
        NameKey = nameKey;
        // Overwrites the name argument with the entry in Config.instance.Dic under NameKey, so
        // NameKey must be assigned first and the passed name is dropped.
        Name = Config.instance.Dic[NameKey];
        Description = description;
        DescriptionKey = descriptionKey;
        // The description is replaced the same way, by the entry for DescriptionKey assigned just
        // above.
        Description = Config.instance.Dic[DescriptionKey];
        ContinentId = nContinentId;
        XPosition = xPosition;
        YPosition = yPosition;
        ZPosition = zPosition;
        YRotation = yRotation;
    }

    public int ContinentId { get; set; }
    public string Description { get; set; }
    public string DescriptionKey { get; set; }
    public string Name { get; set; }
    public string NameKey { get; set; }
    public int NpcId { get; set; }
    /// <summary>
    /// Position and Y rotation are kept as separate floats rather than as a vector or quaternion.
    /// </summary>
    public float XPosition { get; set; }
    public float YPosition { get; set; }
    public float YRotation { get; set; }
    public float ZPosition { get; set; }
}
