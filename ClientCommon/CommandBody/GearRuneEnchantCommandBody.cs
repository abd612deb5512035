/*
 * Body payload with a gear Guid, an int runeId and an ownFirstUse flag.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class GearRuneEnchantCommandBody : Body
	{
		public Guid accountHeroGearId;
		public int runeId;
		public bool ownFirstUse;
	}
}
