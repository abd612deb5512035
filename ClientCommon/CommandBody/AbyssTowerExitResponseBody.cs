/*
 * Response holding hp and continentId ints, written in that order.
 */
namespace ClientCommon.CommandBody
{
	public class AbyssTowerExitResponseBody : Body
	{
		public int hp;
		public int continentId;
	}
}
