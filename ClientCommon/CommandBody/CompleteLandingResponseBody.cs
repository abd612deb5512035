namespace ClientCommon.CommandBody
{
	public class CompleteLandingResponseBody : Body
	{
		public bool realMoveSpeed;
	}
}
