/*
 * Body payload carrying a single int field named placedPetSlotId.
 */
namespace ClientCommon.CommandBody
{
	public class EquipPetResponseBody : Body
	{
		public int placedPetSlotId;
	}
}
