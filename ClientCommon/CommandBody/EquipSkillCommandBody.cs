/*
 * Body payload pairing an int skillSlotId with an int skillId.
 */
namespace ClientCommon.CommandBody
{
	public class EquipSkillCommandBody : Body
	{
		public int skillSlotId;
		public int skillId;
	}
}
