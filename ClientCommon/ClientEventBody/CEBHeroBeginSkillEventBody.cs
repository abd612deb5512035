/*
 * Skill-start payload holding an auto-battle flag followed by attacker and skill ids.
 */
namespace ClientCommon.ClientEventBody
{
	public class CEBHeroBeginSkillEventBody : Body
	{
		public bool isAutoBattle;
		public int attackerId;
		public int skillId;
	}
}
