/*
 * Body payload carrying an int array named placedInventorySlots.
 */
namespace ClientCommon.CommandBody
{
	public class EquipGearResponseBody : Body
	{
		public int[] placedInventorySlots;
	}
}
