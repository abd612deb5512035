/*
 * Holds one PDMail value in mail, which is null unless assigned.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class MailInfoResponseBody : Body
	{
		public PDMail mail;
	}
}
