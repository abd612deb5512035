/*
 * Returns a Guid log id to be named by later cancel, complete or fail commands.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class PurchaseProductBeginResponseBody : Body
	{
		public Guid logId;
	}
}
