/*
 * Carries one int, targetSkillId, naming the skill the request refers to.
 */
namespace ClientCommon.CommandBody
{
	public class LevelUpSkillCommandBody : Body
	{
		public int targetSkillId;
	}
}
