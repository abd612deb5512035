/*
 * Body payload with a gear Guid and a bool ownFirstUse.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class GearAttributeEnchantCommandBody : Body
	{
		public Guid accountHeroGearId;
		public bool ownFirstUse;
	}
}
