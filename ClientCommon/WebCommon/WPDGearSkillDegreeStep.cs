/*
 * Skill degree step with a required degree and a float offenseFactor.
 */
namespace WebCommon
{
	public class WPDGearSkillDegreeStep
	{
		public int gearId;
		public int grade;
		public int step;
		public int requiredSkillDegree;
		public float offenseFactor;
	}
}
