/*
 * Response carrying one int, socketId.
 */
namespace ClientCommon.CommandBody
{
	public class BeadEquipResponseBody : Body
	{
		public int socketId;
	}
}
