/*
 * Identifies one gear by Guid together with the bOwnFirstUse flag.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class UltimateGearEnchantByDiaCommandBody : Body
	{
		public Guid gearId;
		public bool bOwnFirstUse;
	}
}
