/*
 * Carries one Guid, targetAccountHeroPetId, which is Guid.Empty until assigned.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class LevelUpPetCommandBody : Body
	{
		public Guid targetAccountHeroPetId;
	}
}
