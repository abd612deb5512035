/*
 * Body subclass that holds a skill id and its skill degree, with no hero id.
 */
namespace ClientCommon.ServerEventBody
{
	public class SEBHeroSkillDegreeChangedEventBody : Body
	{
		public int skillId;
		public int skillDegree;
	}
}
