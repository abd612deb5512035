/*
 * Body payload holding only an array of PDMonsterInstance named monsters.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class FallenCityStartResponseBody : Body
	{
		public PDMonsterInstance[] monsters;
	}
}
