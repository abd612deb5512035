/*
 * Response holding changedHeroId followed by a PDAdvanceSkill array.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class AccountHeroAdvanceResponseBody : Body
	{
		public int changedHeroId;
		public PDAdvanceSkill[] advanceSkills;
	}
}
