/*
 * Active entry with an object type and value, an activePoint, and currentObjectCount kept beside
 * objectCount.
 */
namespace WebCommon
{
	public class WPDDailyActiveEntry
	{
		public int entryId;
		public string name;
		public string nameKey;
		public int objectType;
		public int objectValue;
		public int activePoint;
		public int currentObjectCount;
		public int objectCount;
	}
}
