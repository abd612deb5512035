using ClientCommon.PacketData;

/// <summary>
/// Game model: exfield ofhonor, with the members its users read.
/// </summary>
public class EXFieldOFHonor
{
    public EXFieldOFHonor()
    {
    }

    public PDAccountHero MyAccountHero { get; set; }
    public PDAccountHero TargetAccountHero { get; set; }
}
