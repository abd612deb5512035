/*
 * Holds nearby users as an array of PDAccountHeroSimple entries in users.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class PartySurroundingUserListResponseBody : Body
	{
		public PDAccountHeroSimple[] users;
	}
}
