/*
 * Names target and material gears by Guid, a sub-material item id and bOwnFirstUse.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class UltimateGearNormalEnchantCommandBody : Body
	{
		public Guid targetGearId;
		public Guid materialGearId;
		public int subMaterialItemId;
		public bool bOwnFirstUse;
	}
}
