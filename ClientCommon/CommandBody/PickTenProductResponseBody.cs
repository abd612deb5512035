/*
 * Returns dia and pick point totals along with added warehouse slots and added gears.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class PickTenProductResponseBody : Body
	{
		public int dia;
		public int pickPoint;
		/// <summary>
		/// The added slots and added gears are two independent arrays and need not match in length.
		/// </summary>
		public PDPickWarehouseSlot[] addedPickWarehouseSlots;
		public PDAccountHeroGearEx[] addedGears;
	}
}
