/*
 * Per-grade maxSkillDegree and maxDurability for a gearId.
 */
namespace WebCommon
{
	public class WPDGearGrade
	{
		public int gearId;
		public int grade;
		public int maxSkillDegree;
		public int maxDurability;
	}
}
