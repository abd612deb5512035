/*
 * slotNo holds an int array, so several slots go in one request.
 */
namespace ClientCommon.CommandBody
{
	public class UltimateGemExtractCommandBody : Body
	{
		public int[] slotNo;
	}
}
