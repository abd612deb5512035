/*
 * Body payload naming an int gearSlotId and a gear by Guid.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class EquipGearCommandBody : Body
	{
		public int gearSlotId;
		public Guid accountHeroGearId;
	}
}
