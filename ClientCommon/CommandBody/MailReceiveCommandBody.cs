/*
 * Carries a Guid array, mailIds, the same shape as the delete command.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class MailReceiveCommandBody : Body
	{
		public Guid[] mailIds;
	}
}
