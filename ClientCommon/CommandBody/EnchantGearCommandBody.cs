/*
 * Body payload naming a gear by Guid, with two bool flags and an assistantItemId.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class EnchantGearCommandBody : Body
	{
		public Guid accountHeroGearId;
		public bool ownFirstUse;
		public bool isProtection;
		public int assistantItemId;
	}
}
