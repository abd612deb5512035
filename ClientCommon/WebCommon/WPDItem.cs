/*
 * Flat record of ints, strings and bools, in which cs_requiredHeroLevel is the only nullable
 * field.
 */
namespace WebCommon
{
	public class WPDItem
	{
		public int itemId;
		public int itemType;
		public string name;
		public string nameKey;
		public string description;
		public string descriptionKey;
		public bool saleable;
		public int sellingPrice;
		/// <summary>
		/// As a nullable int, null stays distinct from zero, so check HasValue before reading
		/// Value.
		/// </summary>
		public int? cs_requiredHeroLevel;
		public int elemental;
		public int ru_grade;
		public int ru_attrId;
		public int ru_attrValue;
		public bool multipleUsable;
		public bool usable;
		public int value1;
		public int value2;
		public int value3;
		public int grade;
		public int maxQuantity;
		public bool manualUseEnabled;
	}
}
