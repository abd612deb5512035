/*
 * Costume type with names, a grade, and material and disassemble item ids.
 */
namespace WebCommon
{
	public class WPDCostumeType
	{
		public int type;
		public string name;
		public string nameKey;
		public int grade;
		public int materialItemId;
		public int disassembleItemId;
	}
}
