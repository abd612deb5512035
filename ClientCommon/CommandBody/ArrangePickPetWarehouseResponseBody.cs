/*
 * Response holding pickPetWarehouseSlots, a Guid array of 16 bytes per entry.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class ArrangePickPetWarehouseResponseBody : Body
	{
		public Guid[] pickPetWarehouseSlots;
	}
}
