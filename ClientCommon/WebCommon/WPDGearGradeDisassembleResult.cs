/*
 * magicPowder amount for a gearId at a given grade.
 */
namespace WebCommon
{
	public class WPDGearGradeDisassembleResult
	{
		public int gearId;
		public int grade;
		public int magicPowder;
	}
}
