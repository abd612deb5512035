/// <summary>
/// Game model: pet phase, with the members its users read.
/// </summary>
public class PetPhase
{
    public PetPhase(int phaseId)
    {
        PhaseId = phaseId;
    }

    public int PhaseId { get; set; }
}
