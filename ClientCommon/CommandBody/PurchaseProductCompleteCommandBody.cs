/*
 * Names the purchase to complete by its Guid log id.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class PurchaseProductCompleteCommandBody : Body
	{
		public Guid logId;
	}
}
