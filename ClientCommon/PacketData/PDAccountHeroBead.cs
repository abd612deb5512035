/*
 * One bead owned by a hero, keyed by Guid, with level, rank and slot.
 */
using System;

namespace ClientCommon.PacketData
{
	public class PDAccountHeroBead
	{
		public Guid accountHeroBeadId;
		public int exp;
		public int beadLevel;
		public int beadId;
		public int beadRankId;
		public int slotNo;
	}
}
