/*
 * Body payload carrying a single Guid field named productId.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class GearDetailMarketProductCommandBody : Body
	{
		public Guid productId;
	}
}
