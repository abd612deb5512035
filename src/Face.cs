/// <summary>
/// Game model: face, with the members its users read.
/// </summary>
public class Face
{
    public Face()
    {
    }

    public int FaceId { get; set; }
    public string Name { get; set; }
    public string NameKey { get; set; }
}
