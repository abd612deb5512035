/// <summary>
/// Game model: game env setting, with the members its users read.
/// </summary>
public class GameEnvSetting
{
    public GameEnvSetting()
    {
    }

    public int MetaDataVersion { get; set; }
}
