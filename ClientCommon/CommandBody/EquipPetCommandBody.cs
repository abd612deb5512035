/*
 * Body payload carrying a single pet Guid named accountHeroPetId.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class EquipPetCommandBody : Body
	{
		public Guid accountHeroPetId;
	}
}
