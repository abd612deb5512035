/*
 * Buff with names, descriptions, a colorCode string, and a single attrId with a float value.
 */
namespace WebCommon
{
	public class WPDFullMoonBuff
	{
		public int buffId;
		public string name;
		public string nameKey;
		public string description;
		public string descriptionKey;
		public string colorCode;
		public int attrId;
		public float value;
	}
}
