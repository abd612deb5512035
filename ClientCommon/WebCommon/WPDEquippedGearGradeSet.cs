/*
 * Set row with a grade, a count, and blessed stored as an integer.
 */
namespace WebCommon
{
	public class WPDEquippedGearGradeSet
	{
		public int setId;
		public int grade;
		public int count;
		public int blessed;
	}
}
