/*
 * Carries one Guid, productId, naming a single market product.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class MarketProductCommandBody : Body
	{
		public Guid productId;
	}
}
