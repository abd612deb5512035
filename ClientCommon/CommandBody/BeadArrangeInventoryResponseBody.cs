/*
 * Response holding accountHeroBeadIds, a Guid array of 16 bytes per entry.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class BeadArrangeInventoryResponseBody : Body
	{
		public Guid[] accountHeroBeadIds;
	}
}
