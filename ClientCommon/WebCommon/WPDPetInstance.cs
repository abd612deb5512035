namespace WebCommon
{
	/// <summary>
	/// Two public ints, petInstanceId and level, with no behavior.
	/// </summary>
	public class WPDPetInstance
	{
		public int petInstanceId;
		public int level;
	}
}
