/*
 * Pairs a gear Guid with an ultimate gem id and bOwnFirstUse.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class UltimateGearGemEnchantCommandBody : Body
	{
		public Guid gearId;
		public int ultimateGemId;
		public bool bOwnFirstUse;
	}
}
