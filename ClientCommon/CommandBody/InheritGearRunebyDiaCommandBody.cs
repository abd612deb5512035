/*
 * Carries extractionGearId and inheritGearId Guids, without the ownFirstUse flag of the gold
 * variant.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class InheritGearRunebyDiaCommandBody : Body
	{
		public Guid extractionGearId;
		public Guid inheritGearId;
	}
}
