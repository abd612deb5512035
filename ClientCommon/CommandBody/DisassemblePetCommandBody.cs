/*
 * Body payload carrying an array of pet Guids named accountHeroPets.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class DisassemblePetCommandBody : Body
	{
		public Guid[] accountHeroPets;
	}
}
