/*
 * Command body holding productId as a Guid written as 16 bytes.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class BuybackProductBuyCommandBody : Body
	{
		public Guid productId;
	}
}
