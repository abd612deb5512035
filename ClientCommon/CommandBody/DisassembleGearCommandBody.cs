/*
 * Body payload carrying an array of gear Guids named accountHeroGears.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class DisassembleGearCommandBody : Body
	{
		public Guid[] accountHeroGears;
	}
}
