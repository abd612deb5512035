/*
 * Buyback entry keyed by a Guid productId, with gear, magic powder, item and gold fields beside an
 * int type.
 */
using System;

namespace ClientCommon.PacketData
{
	public class PDBuybackProduct
	{
		public int type;
		public PDAccountHeroGearEx accountHeroGear;
		public long magicPowder;
		public int itemId;
		public int itemCount;
		public bool itemOwned;
		public int ownGold;
		public Guid productId;
	}
}
