/*
 * Takes an inventory slot number and how many to use.
 */
namespace ClientCommon.CommandBody
{
	public class UseStarEssensePocketCommandBody : Body
	{
		public int slotNo;
		public int count;
	}
}
