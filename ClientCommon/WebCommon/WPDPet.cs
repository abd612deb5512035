namespace WebCommon
{
	/// <summary>
	/// Holds ids and a level as ints, name strings, a bool ridable and two float scale fields.
	/// </summary>
	public class WPDPet
	{
		public int petId;
		public string name;
		public string nameKey;
		public int phaseId;
		public int heroId;
		public int requiredHeroLevel;
		public bool ridable;
		public float viewScale;
		public float advanceViewScale;
	}
}
