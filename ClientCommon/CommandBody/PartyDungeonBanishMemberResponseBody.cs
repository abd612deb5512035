/*
 * Empty Body subclass; any reply data comes only from Body's members.
 */
namespace ClientCommon.CommandBody
{
	public class PartyDungeonBanishMemberResponseBody : Body
	{
	}
}
