/*
 * Returns the pattern id and its remaining time as a float.
 */
namespace ClientCommon.CommandBody
{
	public class UsePatternScrollResponseBody : Body
	{
		public int patternId;
		public float patternRemainingTime;
	}
}
