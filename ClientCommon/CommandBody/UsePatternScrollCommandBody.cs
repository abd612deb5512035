/*
 * Carries only the inventory slot number of the scroll to use.
 */
namespace ClientCommon.CommandBody
{
	public class UsePatternScrollCommandBody : Body
	{
		public int slotNo;
	}
}
