/*
 * Command body holding accountHeroId plus accountHeroGearId, a Guid written as 16 bytes.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class AccountHeroGearInfoCommandBody : Body
	{
		public int accountHeroId;
		public Guid accountHeroGearId;
	}
}
