/*
 * Response holding one int, memberCount.
 */
namespace ClientCommon.CommandBody
{
	public class ArenaInfoResponseBody : Body
	{
		public int memberCount;
	}
}
