/*
 * Identifies a gear by Guid, with an own-first flag and an item id.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class UltimateGearAwakeCommandBody : Body
	{
		public Guid accountHeroGearId;
		public bool ownFirstUse;
		public int rateIncreaseItemId;
	}
}
