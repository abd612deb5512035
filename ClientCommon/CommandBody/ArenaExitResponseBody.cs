/*
 * Response holding hp followed by continentId.
 */
namespace ClientCommon.CommandBody
{
	public class ArenaExitResponseBody : Body
	{
		public int hp;
		public int continentId;
	}
}
