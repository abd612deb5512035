/*
 * Carries one Guid, mailId, naming a single mail.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class MailInfoCommandBody : Body
	{
		public Guid mailId;
	}
}
