/*
 * Returns a single int heart value as the only field.
 */
namespace ClientCommon.CommandBody
{
	public class UseHeartResponseBody : Body
	{
		public int heart;
	}
}
