/*
 * Body payload carrying an array of pet Guids, accountHeroPets, only.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class DisassemblePetDiaCommandBody : Body
	{
		public Guid[] accountHeroPets;
	}
}
