/*
 * Returns an int dia value and the one pick warehouse slot that was added.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class PickCostumeResponseBody : Body
	{
		public int dia;
		public PDPickWarehouseSlot addedPickWarehouseSlot;
	}
}
