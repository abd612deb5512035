/*
 * Sends a gear Guid with the full attribute array to store for it.
 */
using System;
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class UltimateGearEnchantResultSaveCommandBody : Body
	{
		public Guid gearId;
		public PDAccountHeroGearAttribute[] attributes;
	}
}
