namespace WebCommon
{
	/// <summary>
	/// Holds ints, text fields with Key twins, a float lootingRange, and int duration and grade.
	/// </summary>
	public class WPDPattern
	{
		public int patternId;
		public string name;
		public string nameKey;
		public string description;
		public string descriptionKey;
		public float lootingRange;
		public int duration;
		public int grade;
	}
}
