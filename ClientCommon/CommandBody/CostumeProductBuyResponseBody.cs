/*
 * Body payload with an int dia and one changed inventory slot, not an array.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class CostumeProductBuyResponseBody : Body
	{
		public int dia;
		public PDInventorySlot changedInventorySlot;
	}
}
