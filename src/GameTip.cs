/// <summary>
/// Game model: game tip, with the members its users read.
/// </summary>
public class GameTip
{
    public GameTip(int tipNo, string description, string descriptionKey, string imageName)
    {
        TipNo = tipNo;
        Description = description;
        DescriptionKey = descriptionKey;
        Description = Config.instance.Dic[DescriptionKey];
        ImageName = imageName;
    }

    public string Description { get; set; }
    public string DescriptionKey { get; set; }
    public string ImageName { get; set; }
    public int TipNo { get; set; }
}
