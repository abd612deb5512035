/*
 * Command body carrying one int, socketId.
 */
namespace ClientCommon.CommandBody
{
	public class BeadUnEquipCommandBody : Body
	{
		public int socketId;
	}
}
