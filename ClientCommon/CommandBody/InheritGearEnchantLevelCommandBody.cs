/*
 * Carries extraction and inherit gear Guids and an ownFirstUse flag that is false unless set.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class InheritGearEnchantLevelCommandBody : Body
	{
		public Guid extractionGearId;
		public Guid inheritGearId;
		public bool ownFirstUse;
	}
}
