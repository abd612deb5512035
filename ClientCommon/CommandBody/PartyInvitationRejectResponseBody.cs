/*
 * Empty Body subclass; the rejection reply adds no fields of its own.
 */
namespace ClientCommon.CommandBody
{
	public class PartyInvitationRejectResponseBody : Body
	{
	}
}
