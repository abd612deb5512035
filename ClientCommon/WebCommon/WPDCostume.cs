/*
 * Costume record with an id, a type, names, descriptions and a heroId.
 */
namespace WebCommon
{
	public class WPDCostume
	{
		public int costumeId;
		public int type;
		public string name;
		public string nameKey;
		public string description;
		public string descriptionKey;
		public int heroId;
	}
}
