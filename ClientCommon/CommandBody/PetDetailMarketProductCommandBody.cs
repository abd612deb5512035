/*
 * Identifies a market product by Guid for which pet details are asked.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class PetDetailMarketProductCommandBody : Body
	{
		public Guid productId;
	}
}
