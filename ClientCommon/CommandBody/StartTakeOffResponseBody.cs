/*
 * Returns a single int fp value after take-off starts.
 */
namespace ClientCommon.CommandBody
{
	public class StartTakeOffResponseBody : Body
	{
		public int fp;
	}
}
