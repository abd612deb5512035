/*
 * Command body holding productId as a Guid written as 16 bytes.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class CancelMarketProductCommandBody : Body
	{
		public Guid productId;
	}
}
