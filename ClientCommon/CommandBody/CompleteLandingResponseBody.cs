/*
 * Body payload carrying one float, realMoveSpeed, and nothing else.
 */
namespace ClientCommon.CommandBody
{
	public class CompleteLandingResponseBody : Body
	{
		public float realMoveSpeed;
	}
}
