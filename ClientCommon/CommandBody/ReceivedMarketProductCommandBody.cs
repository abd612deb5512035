/*
 * Names the market product to receive by its Guid id.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class ReceivedMarketProductCommandBody : Body
	{
		public Guid productId;
	}
}
