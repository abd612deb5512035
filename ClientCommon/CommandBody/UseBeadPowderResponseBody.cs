/*
 * Returns beadPowder as long, without the DateTime that UseBeadPocketResponseBody adds.
 */
namespace ClientCommon.CommandBody
{
	public class UseBeadPowderResponseBody : Body
	{
		public long beadPowder;
	}
}
