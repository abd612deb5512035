/*
 * A hero's pet keyed by Guid, with pet id, level, owned flag, twelve opt stat values and separate
 * inventory and pick warehouse slot numbers.
 */
using System;

namespace ClientCommon.PacketData
{
	public class PDAccountHeroPetEx
	{
		public Guid accountHeroPetId;
		public int petId;
		public int level;
		public bool owned;
		public int optDodge;
		public int optDamageReflection;
		public int optHPAmp;
		public int optHpPerHit;
		public int optAddDamage;
		public int optDamageReduction;
		public int optMaxHP;
		public int optAccuracy;
		public int optPhysicalOffenseAmp;
		public int optMagicalOffenseAmp;
		public int optPhysicalDefenseAmp;
		public int optMagicalDefenseAmp;
		public int inventorySlotNo;
		public int pickWarehouseSlotNo;
	}
}
