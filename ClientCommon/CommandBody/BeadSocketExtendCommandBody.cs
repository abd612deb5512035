/*
 * Command body carrying one int, socketId.
 */
namespace ClientCommon.CommandBody
{
	public class BeadSocketExtendCommandBody : Body
	{
		public int socketId;
	}
}
