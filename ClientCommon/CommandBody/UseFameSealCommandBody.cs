/*
 * Takes an inventory slot number and how many to use.
 */
namespace ClientCommon.CommandBody
{
	public class UseFameSealCommandBody : Body
	{
		public int slotNo;
		public int count;
	}
}
