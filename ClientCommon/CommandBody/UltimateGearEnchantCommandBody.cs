/*
 * Same two fields as the dia variant: a gear Guid and bOwnFirstUse.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class UltimateGearEnchantCommandBody : Body
	{
		public Guid gearId;
		public bool bOwnFirstUse;
	}
}
