/*
 * Body payload naming three gears by Guid, plus an assistantItemId and an ownFirstUse flag.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class ComposeGearCommandBody : Body
	{
		public Guid mainGearId;
		public Guid firstSubGearId;
		public Guid secondSubGearId;
		public int assistantItemId;
		public bool ownFirstUse;
	}
}
