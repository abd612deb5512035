/*
 * Gear skill degree change: gear id and its new skill degree.
 */
namespace ClientCommon.ServerEventBody
{
	public class SEBGearSkillDegreeChangedEventBody : Body
	{
		public int gearId;
		public int skillDegree;
	}
}
