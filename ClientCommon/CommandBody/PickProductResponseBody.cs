/*
 * Returns a pick result: an added warehouse slot, an added gear, and dia and pick point totals.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class PickProductResponseBody : Body
	{
		public PDPickWarehouseSlot addedPickWarehouseSlot;
		/// <summary>
		/// A warehouse slot and a gear are both present, so one result can be reported in either
		/// form.
		/// </summary>
		public PDAccountHeroGearEx addedGear;
		public int dia;
		public int pickPoint;
	}
}
