/*
 * Skill-hit payload with the PDHitTarget array first, then attacker id, skill id and auto-battle
 * flag.
 */
using ClientCommon.PacketData;

namespace ClientCommon.ClientEventBody
{
	public class CEBHeroSkillHitEventBody : Body
	{
		public PDHitTarget[] targets;
		public int attackerId;
		public int skillId;
		public bool isAutoBattle;
	}
}
