/*
 * Names one main gear and two sub gears by Guid, plus an assistant item and two flags.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class UltimateGearComposeCommandBody : Body
	{
		public Guid mainGearId;
		public Guid firstSubGearId;
		public Guid secondSubGearId;
		public int assistantItemId;
		public bool bOwnFirstUse;
		public bool isProtection;
	}
}
