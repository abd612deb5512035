/*
 * Holds one array of PDMail values in mails.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class MailListResponseBody : Body
	{
		public PDMail[] mails;
	}
}
