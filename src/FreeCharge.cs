/// <summary>
/// Game model: free charge, with the members its users read.
/// </summary>
public class FreeCharge
{
    public FreeCharge(int serviceId, string nameKey, string imageUrl)
    {
        ServiceId = serviceId;
        NameKey = nameKey;
        ImageUrl = imageUrl;
    }

    public string ImageUrl { get; set; }
    public string NameKey { get; set; }
    public int ServiceId { get; set; }
}
