namespace WebCommon
{
	/// <summary>
	/// Holds a single public int, phaseId, and nothing else.
	/// </summary>
	public class WPDPetPhase
	{
		public int phaseId;
	}
}
